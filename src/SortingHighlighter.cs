/*
 * Colors the first child of each child of this transform: the one under the selected child gets
 * selectedColor and all others get normalColor, so a single option looks highlighted. Start
 * applies this to DefaultSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortingHighlighter : MonoBehaviour {

    public GameObject DefaultSelected;

    public Color normalColor;
    public Color selectedColor;

    // Use this for initialization
    void Start () {
        Selected(DefaultSelected);
    }
	
    // Button event
	public void Selected (GameObject selected) {

        foreach(Transform child in transform)
        {
            // Each direct child needs at least one child of its own. Both a Text and an Image on
            // that first child are recolored when present.
            Text t = child.GetChild(0).GetComponent<Text>();

            if (t != null)
            {
                if (child.gameObject == selected)
                {
                    t.color = selectedColor;
                }
                else
                {
                    t.color = normalColor;
                }
            }

            Image i = child.GetChild(0).GetComponent<Image>();

            if (i != null)
            {
                if (child.gameObject == selected)
                {
                    i.color = selectedColor;
                }
                else
                {
                    i.color = normalColor;
                }
            }
        }
	}
}
