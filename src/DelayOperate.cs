/*
 * When enabled, this schedules the delayed appearance of listed objects. It adds one Delay
 * component per entry to a single shared static host object, which is created on first use.
 */
using UnityEngine;

public class DelayOperate : MonoBehaviour
{
    [System.Serializable]
    public class Operate
    {
        [Header("延时销毁（大于0有效）")]
        public float recycleDelay;
        [Header("延时出现（大于0有效）")]
        public float spawnDelay;

        [Header("操作对象")]
        public GameObject obj;
    }

    [Header("子节点用这个")]
    public Operate[] OperateArr;

    static GameObject delayObj;
    void OnEnable()
    {
        if (OperateArr == null)
        {
            return;
        }
        if (delayObj == null)
        {
            delayObj = new GameObject("delay_effects");
        }

        foreach (Operate op in OperateArr)
        {
            // Only entries with a positive spawnDelay and an assigned object get a Delay, and
            // their recycleDelay is passed along with them.
            if (op.spawnDelay > 0f && op.obj != null)
            {
                Delay delay = delayObj.AddComponent<Delay>();
                delay.obj = op.obj;
                delay.spawnDelay = op.spawnDelay;
                delay.recycleDelay = op.recycleDelay;

                delay.StartOperate();
            }
        }
    }

    void Start()
    {

    }
}
