using UnityEngine; 
using System; 
using System.Reflection; 
using System.Linq;

/// <summary> 
/// Extensions for finding interfaces in game objects 
/// </summary> 
public static class InterfaceExtensionMethods
{ 
	/// <summary> 
	/// If the T is an interface, looks for any scripts on the GameObject that implements the interface and returns any that it finds 
	/// </summary> 
	/// <param name="gObj">The GameObject to look for the interfaces on</param> 
	/// <typeparam name="T">The type of the interface to look for</typeparam> 
	/// <returns>an array of items that implement the interface or an empty array</returns> 
	/// <exception cref="SystemException">If T is not an interface</exception> 
	public static T[] GetInterfaces<T>(this GameObject gObj)
	{ 
		// Only MonoBehaviours are searched, so other component types never match.
		// Type.GetInterfaces includes inherited interfaces, so subtypes match too. Returns an
		// empty array when none match.
		if (!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!"); 
		var mObjs = gObj.GetComponents<MonoBehaviour>();

		// The object cast lets an unconstrained T be cast from MonoBehaviour.
		return mObjs.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(T))).Select(a => (T)(object)a).ToArray(); 
	}

	/// <summary> 
	/// Returns a component that implements the passed in interface 
	/// </summary> 
	/// <param name="gObj">The GameObject that may have an object on it that implements this interface</param> 
	/// <typeparam name="T">The interface type</typeparam> 
	/// <returns>null or an MonoBehaviour that implements the interface</returns> 
	/// <exception cref="SystemException">If T is not an interface</exception> 
	public static T GetInterface<T>(this GameObject gObj) where T : class
	{ 
		if (!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!"); 
		// GetComponent with an interface type returns the first implementer, or null, which "as"
		// keeps as null.
		return gObj.GetComponent(typeof(T)) as T; 
	}

	/// <summary> 
	/// This will look through a component for scripts that implement this interface and return them 
	/// </summary> 
	/// <param name="gObj"></param> 
	/// <typeparam name="T">The interface to search for</typeparam> 
	/// <returns>an array of items that implement the interface or an empty array</returns> 
	/// <exception cref="SystemException">If T is not an interface</exception> 
	public static T[] GetInterfaces<T>(this Component gObj)
	{ 
		if (!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!"); 
		var mObjs = gObj.GetComponents<MonoBehaviour>();

		return mObjs.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(T))).Select(a => (T)(object)a).ToArray(); 
	}

	///<summary> 
	/// Will get the component and cast it to the interface passed in as long as it implements it 
	///</summary> 
	///<param name="gObj">The Component that should implement the interface</param> 
	///<typeparam name="T">The interface to look for</typeparam> 
	///<returns>null or an MonoBehaviour that implements the interface</returns> 
	///<exception cref="SystemException">If T is not an interface</exception> 
	public static T GetInterface<T>(this Component gObj) where T : class
	{ 
		if (!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!"); 
		return gObj.GetComponent(typeof(T)) as T; 
	}

	/// <summary> 
	/// Will get the component and cast it to the interface passed in as long as it implements it 
	/// </summary> 
	/// <param name="gObj">The Component that should implement the interface</param> 
	/// <typeparam name="T">The interface to look for</typeparam> 
	/// <returns>null or an MonoBehaviour that implements the interface</returns> 
	/// <exception cref="SystemException">If T is not an interface</exception> 
	public static T GetInterfaceInChildren<T>(this GameObject gObj)
	{ 
		if (!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!"); 
		// T has no class constraint, so FirstOrDefault gives default(T). That is null for an
		// interface. The first match comes from gObj itself before its children.
		return GetInterfacesInChildren<T>(gObj).FirstOrDefault(); 
	}

	/// <summary> 
	/// This will look through a component for scripts that implement this interface and return them 
	/// </summary> 
	/// <param name="gObj"></param> 
	/// <typeparam name="T">The interface to search for</typeparam> 
	/// <returns>an array of items that implement the interface or an empty array</returns> 
	/// <exception cref="SystemException">If T is not an interface</exception> 
	public static T[] GetInterfacesInChildren<T>(this GameObject gObj)
	{ 
		if (!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!"); 
		// Without includeInactive, components on inactive objects are skipped.
		var mObjs = gObj.GetComponentsInChildren<MonoBehaviour>();

		return mObjs.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(T))).Select(a => (T)(object)a).ToArray(); 
	}
}
