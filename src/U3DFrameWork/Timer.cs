namespace U3DFrameWork
{
    public delegate void TimerTick();

    /// <summary>
    /// Counts time while started and fires tick each time the count reaches the trigger time,
    /// then counts again from zero.
    /// </summary>
    public class Timer
    {
        public event TimerTick tick;

        private float m_triggerTime;

        public bool b_Tricking { get; private set; }

        public float f_CurTime { get; private set; }

        public Timer(float triggerTime)
        {
            m_triggerTime = triggerTime;
        }

        public void Start()
        {
            b_Tricking = true;
        }

        public void Stop()
        {
            b_Tricking = false;
        }

        /// <summary>
        /// Sets a new trigger time and starts the count again from zero.
        /// </summary>
        public void ResetTriggerTime(float triggerTime)
        {
            m_triggerTime = triggerTime;
            f_CurTime = 0;
        }

        public void Update(float deltaTime)
        {
            if (!b_Tricking)
            {
                return;
            }
            f_CurTime += deltaTime;
            if (f_CurTime >= m_triggerTime)
            {
                f_CurTime = 0;
                if (tick != null)
                {
                    tick();
                }
            }
        }
    }
}
