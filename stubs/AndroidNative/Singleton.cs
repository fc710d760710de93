// Stand-in for the Android Native plugin's singleton base: the first use of Instance makes a
// GameObject carrying T that survives scene loads.
using UnityEngine;

namespace SA.Common.Pattern {
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
				return instance;
			}
		}
	}
}
