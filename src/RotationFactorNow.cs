/*
 * Each frame, drives one world Euler angle of Obj from nowCurve sampled at NowNum divided by
 * roFactor and scaled by AllFactor, keeping the other two angles; nothing happens while Obj is
 * null.
 */
using UnityEngine;
using I2.Loc;

public enum DirRATATION
{
    AnglesX,
    AnglesY,
    AnglesZ,
};

public class RotationFactorNow : MonoBehaviour
{
    public DirRATATION direct = DirRATATION.AnglesZ;
    public float AllFactor;
    public float roFactor;
    public float NowNum;
    public GameObject Obj;
    public AnimationCurve nowCurve;
    
    // Update is called once per frame
    void Update()
    {

        if (Obj != null)
        {
            if (direct == DirRATATION.AnglesZ)
            {
                // NowNum 5 and roFactor 10 sample the curve at 0.5; a sample of 0.8 with AllFactor
                // 90 sets z to 72 degrees.
                Obj.transform.eulerAngles = new Vector3(Obj.transform.eulerAngles.x, Obj.transform.eulerAngles.y, nowCurve.Evaluate(NowNum / roFactor) * AllFactor);
            }
            else if (direct == DirRATATION.AnglesX)
            {
                Obj.transform.eulerAngles = new Vector3(nowCurve.Evaluate(NowNum / roFactor) * AllFactor, Obj.transform.eulerAngles.y, Obj.transform.eulerAngles.z);
            }
            else if (direct == DirRATATION.AnglesY)
            {
                Obj.transform.eulerAngles = new Vector3(Obj.transform.eulerAngles.x, nowCurve.Evaluate(NowNum / roFactor) * AllFactor, Obj.transform.eulerAngles.z);
            }
        }
    }
}
