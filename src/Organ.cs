/*
 * Holds entry and exit connectors and an inside counter, with no methods.
 */
using UnityEngine;

public class Organ : MonoBehaviour
{
    [SerializeField] private Connector entry;
    [SerializeField] private Connector exit;
    private int currentInside;
}
