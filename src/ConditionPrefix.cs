using UnityEngine;

public class ConditionPrefix : MonoBehaviour {

	

		private string prefix;
	
		// Use this for initialization
		void Start () {
			//The  prefix is the name of the background object
			prefix = transform.parent.gameObject.name;
		}
		
		public string GetPrefix(){
			return prefix;
		}
}
