/*
 * Moves an object by its Speed vector on each physics step. A thrown player knife slows from its
 * negative z speed until it stops and is marked as landed, and while it flies it leaves
 * short-lived trail copies in the chosen skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
	using DG.Tweening; 
	
	public class SceneObject: MonoBehaviour 
	{	
		public bool IsThrown = false, IsLanded = false;
		public Queue Train = new Queue();
		public Vector3 Speed = new Vector3();
			
			// Use this for initialization
			void Start () 
			{
			}
			
			void FixedUpdate () 
			{
				// Decelerating at 226.3 units per second squared, a throw speed of -40 reaches
				// zero after about 0.18 seconds; CakePiece objects keep a constant speed.
				if (Speed.z < 0 && this.tag != "CakePiece") 
				Speed.z += 226.3f * Time.fixedDeltaTime;
				else if (IsThrown) 
				{Speed.z = 0;
					IsLanded = true;
					IsThrown = false;}
					
					transform.Translate (Speed * Time.fixedDeltaTime);
					
					if(this.name.Contains("Knife1Player") || this.name=="Knife")
					{if(IsThrown == true && SceneController.IsGameOver == false)
					    StartCoroutine (SpawnTrain (0.08f));}
			}				
			
			IEnumerator SpawnTrain (float lifeTime) 
			{
				GameObject prefab = Instantiate (Resources.Load ("KnifeTrain"), transform.localPosition, transform.localRotation) as GameObject;
				prefab.GetComponent < MeshRenderer > ().material.SetTexture ("_MainTex", Resources.Load ("Icons/knife" + SceneController.СurrentKnifeSkin, typeof(Texture)) as Texture);
				prefab.transform.DOMoveZ (prefab.transform.position.z + 0.2f, 0);
				yield return new WaitForSeconds (lifeTime);
				Destroy(prefab.GetComponent < MeshRenderer > ().material);
				Destroy(prefab);
			}
	}
