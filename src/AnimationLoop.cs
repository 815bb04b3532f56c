using UnityEngine;

public class AnimationLoop : MonoBehaviour {

		public AnimationClip loopClip;
	
		private Animation animationComponent;
	
		// Use this for initialization
		void Start () {
			animationComponent = GetComponent<Animation>();
		}
		
		// Update is called once per frame
		void Update () {
			if(!animation.isPlaying)
				animationComponent.PlayQueued( loopClip.name );
		}
	}
