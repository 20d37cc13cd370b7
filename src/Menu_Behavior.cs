/*
 * Hover callbacks for menu labels that swap the passed Text between the normal and hover font size
 * and colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Behavior : MonoBehaviour
{
    public int fontNormal = 73;
    public int fontHover = 100;
    public Color normalColor = Color.white;
    /// <summary>
    /// The hover colour defaults to white like the normal colour, so only the size changes unless
    /// it is set in the Inspector.
    /// </summary>
    public Color hoverColor = Color.white;

    void Start () 
    {

    }

    public void HoverActionEnter(Text text)
    {
        text.fontSize = fontHover;
        text.color = hoverColor;
    }

    public void HoverActionExit(Text text)
    {
        text.fontSize = fontNormal;
        text.color = normalColor;
    }
}
