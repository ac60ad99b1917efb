using UnityEngine;
using UnityEngine.UI;

public class coinscontrl : MonoBehaviour
{
   public Text coinstext;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void refreshcoins()
    {
        coinstext.text = gamecontroller.instance.coins.ToString();
    }
    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so coin changes show at once; needs gamecontroller.instance set.
        refreshcoins();

    }
}
