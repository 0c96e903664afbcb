using UnityEngine;

// The warp bolt that stands in for the avatar while it warps (Avatar.ReplaceAvatarWithBolt).
// When the avatar comes back the bolt is destroyed; PlayParticles first sets its particle systems loose in the
// world and plays them, so that the burst stays where the bolt was and is cleaned up once it has played.
public class Bolt : MonoBehaviour {
	public void PlayParticles() {
		ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		for(int i = 0; i < particleSystems.Length; i++) {
			ParticleSystem ps = particleSystems[i];
			if(ps.gameObject == gameObject) continue;
			
			ps.transform.parent = null;
			ps.gameObject.SetActive(true);
			ps.Play();
			Destroy(ps.gameObject, ps.duration + ps.startLifetime);
		}
	}
}
