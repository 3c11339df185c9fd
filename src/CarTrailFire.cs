/*
 * While enabled, steps animMaterial's texture offset every 0.05 seconds through four frames;
 * disabling cancels the repeat.
 */
using UnityEngine;

public class CarTrailFire : MonoBehaviour
{
    private int index;
    public Material animMaterial;
    public GameObject[] PartFire;
    private void TextureAnimation()
    {
        // index 0 to 3 gives offsets (0,0), (0.5,0.5), (1,0), (1.5,0.5), then index wraps back to
        // 0.
        animMaterial.mainTextureOffset = new Vector2(0.5f * index, 0.5f * (index & 1));
        if (++index > 3)
        {
            index = 0;
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void OnEnable()
    {
        InvokeRepeating("TextureAnimation", 0.0f, 0.05f);
    }

    private void PlayAnimation()
    {
        for (int i = 0; i < PartFire.Length; i++)
        {
            PartFire[i].GetComponent<Animation>().Play();
        }
    }
}
