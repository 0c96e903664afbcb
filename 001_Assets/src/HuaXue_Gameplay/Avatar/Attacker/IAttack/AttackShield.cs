/// <summary>
/// Sets up the shield attack's ready and hit animation names and its three attack and three hit
/// step durations. It also drives the avatar weapon's WeaponAttack animations when the attack
/// readies, when hits start and when it ends.
/// </summary>
public class AttackShield : IAttack {
    WeaponAttack weapon;
    public override void InitAttack(Avatar avatarVal){
		base.InitAttack (avatarVal);
		attackType = AttackType.AttackShield;
        SetReadyAction("AvatarHitStart_3");
        SetHitAction("AvatarHit_3");
        SetAttackTimeList(new float[]{0.45f,  0.47f, 0.4f});
        SetHitTimeList(new float[]{0.27f, 0.48f, 0.36f});
        WeaponAttack weapon = avatar.weapon.GetComponent<WeaponAttack>();
        SetWeapon(weapon);
    }

    public void SetWeapon(WeaponAttack val){
        weapon = val;
    }

    protected override void OnAttackReady(){
        weapon.AnimStart();
    }
    protected override void OnAttackEnd(){
        weapon.AnimStop();
    }
	protected override void OnAttackHit(){
        weapon.AnimHit();
    }
}
