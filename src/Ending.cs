using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// Shows the ending chosen in the game scene; both arrays are indexed by the same ending number, 0
/// to 4.
/// </summary>
public class Ending : MonoBehaviour
{
    public Sprite[] fotos;
    public string[] textendings;
    // Start is called before the first frame update
    void Start()
    {
        GameObject.Find("Image").GetComponent<Image>().sprite = fotos[StaticEnding.ending];
        GameObject.Find("Text").GetComponent<Text>().text = textendings[StaticEnding.ending];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
