/*
 * Spins the model every frame by the serialized rotateSpeed, read as Euler degrees per second
 * about its local axes and scaled by frame time.
 */
using UnityEngine;
using GameData;

public class DecorationRotateItem : BaseItem
{
    public Transform model; //平台受到碰撞后移动的模型
    [DataSerializable]
    private Vector3 rotateSpeed;//角速度

    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("rotateSpeed", ref rotateSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        model.transform.Rotate(rotateSpeed * Time.deltaTime);
    }
}
