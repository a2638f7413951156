// Stand-in for the game engine's Component: something attached to a GameObject. Its name and tag
// are its object's; the GetComponent family and SendMessage act on its object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        // Lifecycle state kept by the engine (EngineScene): Awake called, OnEnable called and not
        // yet matched by OnDisable, Start called; and the order in which components were made.
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;
        internal long serial;

        public GameObject gameObject
        {
            get
            {
                if (engineDestroyed)
                {
                    throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                }
                return owner;
            }
        }

        public Transform transform
        {
            get { return owner != null ? owner.transform : null; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetObjectName()
        {
            return owner != null ? owner.name : base.GetObjectName();
        }

        internal override void SetObjectName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        /// <summary>
        /// Called by the engine once the component is on its object: right after AddComponent,
        /// and for a copy made by Instantiate after its fields have been copied. Stand-in
        /// components may override it to set up their own state.
        /// </summary>
        internal virtual void EngineOnAdded()
        {
        }

        /// <summary>
        /// Called by the engine when an enabled behaviour goes off: disabled, or its object
        /// deactivated. Stand-in components may override it to drop their running state.
        /// </summary>
        internal virtual void EngineOnDisable()
        {
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            owner.GetComponentsInChildren<T>(includeInactive, result);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessage(methodName, value, options);
        }
    }
}
