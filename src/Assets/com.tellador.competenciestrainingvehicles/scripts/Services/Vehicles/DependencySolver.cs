/*
 * Reflection-based injection. AddDependency records a type, a method on that type and a value.
 * Inject then walks this game object and all its children, inactive included, and calls each
 * recorded method with its value on every component that is an instance of the type. Dependencies
 * are applied in the order they were added, and a component matching several of them receives each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace TellaDor.Vehicles
{
    public class DependencySolver
    {
        public enum WhereToInject
        {
            Childrens
        }

        private readonly GameObject _gameObject;
        private readonly WhereToInject _whereToInject;
        private readonly List<(Type type, MethodInfo method, object value)> _dependencies = new List<(Type, MethodInfo, object)>();

        public DependencySolver(GameObject gameObject, WhereToInject whereToInject)
        {
            _gameObject = gameObject;
            _whereToInject = whereToInject;
        }

        public void AddDependency(Type type, string methodName, object value)
        {
            // The method is resolved once, here, so a wrong name fails at registration with
            // ArgumentException rather than during Inject. An overloaded name makes GetMethod
            // throw AmbiguousMatchException.
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                throw new ArgumentException(type + " has no method " + methodName);
            }

            _dependencies.Add((type, method, value));
        }

        public void Inject()
        {
            foreach (Component component in GetTargets())
            {
                // Unity's overloaded equality also treats destroyed components as null, so they
                // are skipped.
                if (component == null)
                {
                    continue;
                }

                foreach (var dependency in _dependencies)
                {
                    if (dependency.type.IsInstanceOfType(component))
                    {
                        // An exception thrown by the invoked method arrives wrapped in
                        // TargetInvocationException.
                        dependency.method.Invoke(component, new[] { dependency.value });
                    }
                }
            }
        }

        private Component[] GetTargets()
        {
            switch (_whereToInject)
            {
                case WhereToInject.Childrens:
                    return _gameObject.GetComponentsInChildren<Component>(true);
                default:
                    throw new ArgumentOutOfRangeException(nameof(_whereToInject), _whereToInject, null);
            }
        }
    }
}
