/*
 * Sets the middle and end texts of a board with three TMP fields; the title field is never written
 * here.
 */
using TMPro;
using UnityEngine;

public class TextBoard : MonoBehaviour
{
    [SerializeField]
    TMP_Text title;

    [SerializeField]
    TMP_Text middlePart;
    [SerializeField]
    TMP_Text endPart;
    public void SetText(string middlePart, string endPart)
    {
        SetMiddleText(middlePart);
        this.endPart.text = endPart;
    }

    internal void SetMiddleText(string middlePart)
    {
        this.middlePart.text = middlePart;
    }
}
