/// <summary>
/// Sets up the stick attack's ready and hit animation names and its three attack and hit step
/// durations.
/// </summary>
public class AttackStick : IAttack {
	public override void InitAttack(Avatar avatarVal){
		base.InitAttack (avatarVal);
		attackType = AttackType.AttackStick;
        SetReadyAction("AvatarHitStart_1");
        SetHitAction("AvatarHit_1");
        SetAttackTimeList(new float[]{0.27f,  0.17f, 0.76f});
        SetHitTimeList(new float[]{0.1f, 0.25f, 0.45f});
	}
}
