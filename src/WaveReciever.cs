/*
 * A floor tile that jumps up when a Wave collider enters it, then eases back to its start position
 * while its colour follows its height through a gradient. A hit makes it active for the wave's
 * floor duration, and only active tiles recolour each frame. The GameManager is looked up 0.3
 * seconds after start, so the loss and win handling in Update waits until then.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;

public class WaveReciever : MonoBehaviour {


	public float magnitudeScale = 1;
	public Color heightCol = Color.white;

	[HideInInspector] public bool active = false;
	Color col;
	Material mat;
	Collider prevCol;
	public float duration = 0.5f;
	public Vector3 toPos;
	public float offset;

	public Gradient gradient;
	public int gradInt;
	public Gradient[] grad;
	public MeshRenderer renderer;

	Vector3 orgPos;
	public GameManager gm;

	int id;
	int time;

	public bool startedLoss;
	public bool startedWin;

	IEnumerator Start(){
		toPos = transform.position;
		mat = renderer.material;
		col = mat.color;
		orgPos = transform.localPosition;

		ChangeColor();

		yield return new WaitForSeconds(0.3f);

		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	public void OnTriggerEnter(Collider other){
		Wave wave = other.GetComponent<Wave>();
		if(wave){
			// Ignores repeated triggers from the same wave collider.
			if(prevCol && prevCol == other) return;

			prevCol = other;

			active = true;

			// Drops any pending Deactivate so the active time restarts from this hit.
			CancelInvoke();
			Invoke("Deactivate", wave.floorDuration);

			LeanTween.cancel(id);
			Vector3 a = new Vector3(transform.position.x, 0, transform.position.z);
			Vector3 b = new Vector3(other.transform.position.x, 0, other.transform.position.z);

			float dist = Vector3.Distance(a, b);
			// Lift is (maxScale - dist) * magnitude² * magnitudeScale; maxScale 5, dist 3,
			// magnitude 2 gives 8 units up.
			transform.position = transform.position + transform.up * (wave.maxScale - dist) * wave.magnitude * magnitudeScale * wave.magnitude;

			id = LeanTween.move(gameObject, toPos, wave.floorDuration).setEase(LeanTweenType.easeInOutBack).id;
		}

		Pole pole = other.GetComponent<Pole>();
		if(pole){
		}
	}

	public void Update(){
		if(gm && gm.lose && !startedLoss){
			LeanTween.cancel(id);
			LeanTween.moveLocal(gameObject, new Vector3(orgPos.x, UnityEngine.Random.Range(-50f, -300f), orgPos.z), UnityEngine.Random.value * 8).setEase(LeanTweenType.easeInOutElastic);
			startedLoss = true;
		}
		if(gm && gm.win){
			time ++;
			startedWin = true;
		}

		// The random threshold is re-rolled each frame, so tiles start bobbing at scattered times.
		if(gm && gm.win && time > UnityEngine.Random.value * 3000){
			active = true;
			transform.localPosition = new Vector3(
				orgPos.x,
				orgPos.y + Mathf.Sin((Time.realtimeSinceStartup + orgPos.x + orgPos.z) * .2f) * 4, 
				orgPos.z
			);
		}

		if(!active) return;

		ChangeColor();
	}


	void ChangeColor(){
		// Height maps to the gradient as (y - 2 - offset) / 10, so y 7 with offset 0 reads 0.5.
		mat.color = grad[gradInt%grad.Length].Evaluate((transform.localPosition.y - 2 - offset) / 10);
	}

	void Deactivate(){
		active = false;
	}
}
