using UnityEngine;
using System.Collections;

	/// <summary>
	/// Keeps this object facing the object named "SKY3" and removes it 1.1 seconds after Start.
	/// </summary>
	public class LookAt : MonoBehaviour
	{
		Transform _target;

		// Use this for initialization
		void Start ()
		{
            // Throws in Start if no object named "SKY3" exists in the scene.
            _target = GameObject.Find("SKY3").transform;
            StartCoroutine(TweenImage());
		}

		// Update is called once per frame
		void Update ()
		{
            gameObject.transform.LookAt(_target);
		}

        IEnumerator TweenImage()
        {
            yield return new WaitForSeconds(1.1f);
            Destroy(gameObject);
        }
}
