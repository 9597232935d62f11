/*
 * Returns an existing component of type T, searching inactive children too when seekChildren is
 * true. A new T is added to the GameObject itself only when none is found.
 */
using UnityEngine;

namespace DalraRo.Extensions{
    public static class GameObjectExtensions {

        public static T GetOrAddComponent<T>(this GameObject go, bool seekChildren=false) where T : Component{
            T component = seekChildren ? go.GetComponentInChildren<T>(true) : go.GetComponent<T>();
            if(component == null){
                component = go.AddComponent<T>();
            }
            return component;
        }

    }

}
