using System;
using System.Collections.Generic;

namespace U3DFrameWork
{
    /// <summary>
    /// The message hub: parts subscribe handlers to a message name and others send to it; a return
    /// message is answered by the one part that registered its answer.
    /// </summary>
    public class FacadeManager
    {
        private static FacadeManager m_instance;

        private readonly Dictionary<string, List<Action<object>>> m_handlers = new Dictionary<string, List<Action<object>>>();

        private readonly Dictionary<string, Func<object, object>> m_answers = new Dictionary<string, Func<object, object>>();

        public static FacadeManager instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new FacadeManager();
                }
                return m_instance;
            }
        }

        public void subMessage(string name, Action<object> handler)
        {
            if (!m_handlers.TryGetValue(name, out List<Action<object>> list))
            {
                list = new List<Action<object>>();
                m_handlers[name] = list;
            }
            list.Add(handler);
        }

        public bool hasMessage(string name, Action<object> handler)
        {
            return m_handlers.TryGetValue(name, out List<Action<object>> list) && list.Contains(handler);
        }

        /// <summary>
        /// Registers the part that answers sendMessageReturn for this name; a later one replaces it.
        /// </summary>
        public void subMessageReturn(string name, Func<object, object> answer)
        {
            m_answers[name] = answer;
        }

        /// <summary>
        /// Calls each handler of the message with the argument; handlers of destroyed engine
        /// objects are dropped, and a message with no handler does nothing.
        /// </summary>
        public void sendMessage(string name, object arg)
        {
            if (!m_handlers.TryGetValue(name, out List<Action<object>> list))
            {
                return;
            }
            list.RemoveAll(isDead);
            foreach (Action<object> handler in list.ToArray())
            {
                handler(arg);
            }
        }

        /// <summary>
        /// The answer of the part registered for this name, or null when none answers.
        /// </summary>
        public object sendMessageReturn(string name, object arg)
        {
            if (!m_answers.TryGetValue(name, out Func<object, object> answer))
            {
                return null;
            }
            return answer(arg);
        }

        private static bool isDead(Delegate handler)
        {
            UnityEngine.Object target = handler.Target as UnityEngine.Object;
            return !(target is null) && target == null;
        }
    }
}
