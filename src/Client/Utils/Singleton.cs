/*
 * Two lazily created singleton bases. Singleton<T> builds a plain class with new T().
 * MonoSingleton<T> first looks for an existing component in the scene and otherwise creates a
 * GameObject named after the type. Both call a public initialize method by reflection right after
 * creating an instance.
 */
using System.Reflection;
using UnityEngine;

namespace Client.Utils {

    public class Singleton<T> where T : new() {

        protected static T _instance;

        public static T Instance {
            get {
                // The first access creates the instance and runs initialize on it; later accesses
                // return the cached object.
                if ( _instance == null ) {
                    _instance = new T();
                    System.Type classType = _instance.GetType();
                    MethodInfo classMethod = classType.GetMethod( "initialize" );
                    if ( classMethod != null ) {
                        classMethod.Invoke( _instance, null );
                    }
                }
                return _instance;
            }
        }

        public static T GetInstance() { return Instance; }

        public virtual void initialize() {
            
        }

    }

	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
		
		protected static T _instance;
		
		public static T Instance{
			get{
				if (_instance == null){
                    // A component found in the scene is used as it is, and initialize is not
                    // called on it.
                    _instance = FindObjectOfType ( typeof (T) ) as T;
					if (_instance == null){
						string className = typeof(T).ToString ();
                        GameObject obj = new GameObject( className );
                        _instance = Common.AddComponent<T>( obj );
                        // Only a newly created ResourceManager gets a DontDestroyer at this point;
                        // other types do not.
                        if ( _instance is ResourceManager ) {
							Common.AddComponent<DontDestroyer> ( obj );
						}
                        System.Type classType = _instance.GetType();
						MethodInfo classMethod = classType.GetMethod("initialize");
						if (classMethod != null){
                            classMethod.Invoke( _instance, null );
						}
					}
				}
				return _instance;
			}
		}

        public virtual void initialize() {
            
        }

	}

}
