// Stand-in for the Unity engine's input system (not the engine itself): actions bound to one key.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static List<InputAction> enabled = new List<InputAction>();

        string binding;

        public event Action<CallbackContext> performed;

        //Binding as a path, e.g. "<Keyboard>/q"
        public InputAction(string binding)
        {
            this.binding = binding;
        }

        public void Enable()
        {
            enabled.Add(this);
        }

        public void Disable()
        {
            enabled.Remove(this);
        }

        //For the host: press a key, raising performed on each enabled action bound to it
        public static void Press(string key)
        {
            foreach (InputAction action in enabled)
            {
                if (action.binding == "<Keyboard>/" + key && action.performed != null)
                {
                    action.performed(new CallbackContext());
                }
            }
        }

        public struct CallbackContext
        {
        }
    }
}
