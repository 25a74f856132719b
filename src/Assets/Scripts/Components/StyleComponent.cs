/*
 * Unity component holding a button font; on Start it calls StyleButtons, and SetButtonCfg iterates
 * the btn array, which starts with zero elements.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quatabex.Components
{
public class StyleComponent : MonoBehaviour
{
    public Font btnFont;
    GameObject[] btn = new GameObject[0];
    void Start()
    {
        StyleButtons();
    }

    public void StyleButtons()
    {
    }

    public void ChangeButtonFont()
    {
    }

    public void SetButtonCfg()
    {
        for(int i = 0; i < btn.Length; i++)
        {

        }
    }

}




}
