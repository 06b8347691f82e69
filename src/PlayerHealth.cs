using UnityEngine;

/// <summary>
/// invulnTimer starts at 10, above invulnTime, so the first hit always counts.
/// </summary>
public class PlayerHealth : MonoBehaviour {
	public MeshRenderer hurtPlane;
	public int hp = 3;
	public float invulnTime = 0.5f;
	public float invulnTimer = 10;

	void Start() {
		
	}
	
	void Update() {
		invulnTimer += Time.deltaTime;
	}

	/// <summary>
	/// Hits within invulnTime seconds of a hit that counted are ignored; build index 0 loads once
	/// hp reaches zero.
	/// </summary>
	public void Hurt(int dmg) {
		if (invulnTimer > invulnTime) {
			hp -= dmg;
			invulnTimer = 0;

			Color newColor = hurtPlane.material.color;
			newColor.a = 0.6f;
			newColor.r = 1;
			newColor.g = 0;
			newColor.b = 0;
			hurtPlane.material.color = newColor;

			if (hp <= 0) {
				Application.LoadLevel(0);
			}
		}
	}
}
