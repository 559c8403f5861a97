/*
 * Void action whose Do quits the running player application.
 */
using UnityAtoms;
using UnityEngine;

namespace Core
{
    public class ApplicationQuitAction : VoidAction
    {
        public override void Do()
        {
            Application.Quit();
        }
    }
}
