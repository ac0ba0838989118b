/*
 * Name-keyed registry of smart objects that the script machines look up.
 */
using System.Collections.Generic;
using MojoSharp.SmartObjects;
using UnityEngine;

namespace MojoSharp.Context {
	public class Context {

		public Dictionary<string, SmartObject> getSceneObjects { get; } = new Dictionary<string, SmartObject>();

		public void Add(SmartObject smartObject) {
			// The key is the parent object's name when one is set, else the object's own name; a
			// second object with the same name replaces the first.
			getSceneObjects[smartObject.ParentObject != null ? smartObject.ParentObject.name : smartObject.name] = smartObject;
		}

		public SmartObject GetSmartObject(string name) {
			if (getSceneObjects.TryGetValue(name, out SmartObject smartObject)) {
				return smartObject;
			}
			Debug.LogError($"TM script error: trying to access non-existent item '{name}'.");
			return null;
		}
	}
}
