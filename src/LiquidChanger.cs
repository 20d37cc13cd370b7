/*
 * Converts drops of one source type to the next stage of their chain when they pass through.
 */
using Jalrevia;
using UnityEngine;

public class LiquidChanger : MonoBehaviour
{
    [SerializeField] private Change changeType;
    public enum Change
    { WaterToUrine, AlcoolToEthanol, EthanolToUrine, FoodToDigest, DigestToPoop }

    /// <summary>
    /// Only a drop already of the configured source type changes; every other drop passes through
    /// untouched.
    /// </summary>
    public void ChangeDrop(Drop drop)
    {
        switch(changeType)
        {

            // Chains: water to urine, alcool to ethanol to urine, food to digest to poop, so a
            // drop needs each changer in order to reach its final scored type.
            case Change.WaterToUrine:
                if(drop.type == Drop.Type.water)
                {
                    drop.SetType(Drop.Type.urine);
                }
                break;

            case Change.AlcoolToEthanol:
                if(drop.type == Drop.Type.alcool)
                {
                    drop.SetType(Drop.Type.ethanol);
                }
                break;

            // Urine comes from two paths, water directly or alcool through ethanol.
            case Change.EthanolToUrine:
                if(drop.type == Drop.Type.ethanol)
                {
                    drop.SetType(Drop.Type.urine);
                }
                break;

            case Change.FoodToDigest:
                if(drop.type == Drop.Type.food)
                {
                    drop.SetType(Drop.Type.digest);

                }
                break;

            case Change.DigestToPoop:
                if(drop.type == Drop.Type.digest)
                {
                    drop.SetType(Drop.Type.poop);

                }
                break;

        }

    }
}
