/*
 * Reuses GameObjects by exact runtime type. Get pops an idle instance or constructs a new one with
 * the pool's screen, matches its enabled state to the screen's and records it as active. Recycle
 * disables an active instance, pushes it onto that type's idle stack and drops it from the active
 * list. The bulk methods apply Enable, Disable, Pause, Resume or Recycle to every active list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PelneLor.Library
{
    //object pools to recycle game objects, prevent GC, increase performance

    public class GameObjectPool
    {
        /// <summary>
        /// Idle instances per type; the stack hands back the most recently recycled object first.
        /// </summary>
        private Dictionary<Type, Stack<GameObject>> idleDict = new Dictionary<Type,Stack<GameObject>>();
        private Dictionary<Type, List<GameObject>> activeDict = new Dictionary<Type, List<GameObject>>();

        public Dictionary<Type, Stack<GameObject>> IdleObjects { get { return idleDict; } }
        public Dictionary<Type, List<GameObject>> ActiveObjects { get { return activeDict; } }

        private GameScreen gameScreen;

        public GameObjectPool(GameScreen screen)
        {
            this.gameScreen = screen;
        }

        /// <summary>
        /// The cast holds because both lookup and construction use typeof(T) itself.
        /// </summary>
        public T Get<T>() where T : GameObject
        {
            Type t = typeof(T);
            return (T)Get(t);
        }

        public GameObject Get(Type type)
        {
            GameObject instance = null;
            if (!idleDict.Keys.Contains(type) || idleDict[type].Count == 0 )
            {
                // Construction needs a public constructor that takes a GameScreen, as GameObject
                // and GameButton have.
                instance = (GameObject)Activator.CreateInstance(type, gameScreen);
            }
            else
            {
                instance = idleDict[type].Pop();
            }

            // An object handed out while the screen is hidden or disabled starts disabled, with
            // its body inactive, until something such as EnableAllActiveObjects turns it on.
            if (gameScreen.Enabled && gameScreen.Visible)
            {
                instance.Enable();
            }
            else
            {
                instance.Disable();
            }

            if (instance != null)
            {
                if (!activeDict.Keys.Contains(type))
                {
                    activeDict.Add(type, new List<GameObject>());
                }
                activeDict[type].Add(instance);
            }

            return instance;
        }

        public void EnableAllActiveObjects()
        {
            foreach (List<GameObject> list in activeDict.Values)
            {
                foreach (GameObject go in list)
                {
                    go.Enable();
                }
            }
        }

        public void DisableAllActiveObjects()
        {
            foreach (List<GameObject> list in activeDict.Values)
            {
                foreach (GameObject go in list)
                {
                    go.Disable();
                }
            }
        }

        public void PauseAllActiveObjects()
        {
            foreach (List<GameObject> list in activeDict.Values)
            {
                foreach (GameObject go in list)
                {
                    go.Pause();
                }
            }
        }

        public void ResumeAllActiveObjects()
        {
            foreach (List<GameObject> list in activeDict.Values)
            {
                foreach (GameObject go in list)
                {
                    go.Resume();
                }
            }
        }

        public void Recycle(GameObject o)
        {
            // Objects that are null, or not active by the inherited IsActive, are left untouched.
            if (o == null || !o.IsActive) return;

            Type t = o.GetType();

            if (!idleDict.Keys.Contains(t))
            {
                idleDict.Add(t, new Stack<GameObject>());
            }
            // The Contains check keeps an object from being pushed twice, so repeated recycling
            // cannot make Get hand the same instance out twice.
            if (!idleDict[t].Contains(o))
            {
                o.Disable();
                idleDict[t].Push(o);
            }

            if (activeDict[t].Contains(o))
            {
                activeDict[t].Remove(o);
            }
        }

        public void RecycleType(Type t)
        {
            if (activeDict.Keys.Contains(t))
            {
                // Recycle removes the object from this same list, so taking index 0 on each pass
                // works through the list.
                while (activeDict[t].Count > 0)
                {
                    Recycle(activeDict[t][0]);
                }
            }
        }

        public void RecycleAll()
        {
            // Only the inner lists shrink while the dictionary itself is unchanged, so enumerating
            // its Values during recycling is allowed.
            foreach (List<GameObject> list in activeDict.Values)
            {
                while (list.Count > 0)
                {
                    Recycle(list[0]);
                }
            }
        }
    }
}
