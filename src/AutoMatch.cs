/*
 * Sends the object's z rotation, minus 180, and tiling values derived from its scale and texture
 * size to the material's shader. Then it removes the Animator. The pool interface methods all
 * return false.
 */
using UnityEngine;

public class AutoMatch : MonoBehaviour, IPoolObject
{

    private int angle;
    #region IPoolObject
    public bool Active()
    {
        return false;
    }
    public bool Reset(object obj)
    {
        return false;
    }
    public bool Reset()
    {
        return false;
    }
    #endregion
    private Texture texture = null;
    void Start()
    {
        _setup();
    }
    void _setup()
    {
        texture = renderer.material.mainTexture;
        if (texture != null)
        {
            float angle = this.transform.rotation.eulerAngles.z;
            renderer.material.SetFloat("_Deg", angle - 180);
            // Tiling is scale divided by texture pixels/16*0.1; for example, a 160-pixel-wide
            // texture covers one unit, so an x scale of 3 tiles it three times.
            renderer.material.SetFloat("_XTiling", transform.localScale.x / ((float)texture.width / 16f * 0.1f));
            renderer.material.SetFloat("_YTiling", transform.localScale.y / ((float)texture.height / 16f * 0.1f));
        }
        Destroy(this.GetComponent<Animator>());//销毁动画控制器
    }
}
