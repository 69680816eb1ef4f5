using U3DFrameWork;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// The film player of the scene: plays the chosen film through PlayerController, answers and
    /// handles the player messages, and tells the UIs its state.
    /// </summary>
    public class PlayControl : MonoBehaviour, IDispose
    {
        /// <summary>
        /// Seconds of one step back or forward.
        /// </summary>
        private const float STEP_TIME = 10f;

        private PlayerController m_player;

        /// <summary>
        /// The film that is open; empty when none.
        /// </summary>
        private string m_url = string.Empty;

        private string m_filmName = string.Empty;

        private bool m_isPlaying;

        /// <summary>
        /// Whether the player has its first frame, and so a video texture.
        /// </summary>
        public bool isFirstframe
        {
            get { return m_player.GetVideoTexture() != null; }
        }

        private void Awake()
        {
            m_player = this.gameObject.AddComponent<PlayerController>();
            FacadeManager facade = FacadeManager.instance;
            // Registered here, not in Start, as the UIs poll the answers from their first frames.
            facade.subMessageReturn("player_value_currrentime", args => timeText(m_player.GetCurrentPosition()));
            facade.subMessageReturn("player_value_totaltime", args => timeText(m_player.GetDuration()));
            facade.subMessageReturn("player_value_slider", args => sliderValue());
            facade.subMessageReturn("player_value_playstate", args => (int)m_player.GetPlayState());
            facade.subMessage("player_control_play", args => m_player.Play());
            facade.subMessage("player_control_pause", args => m_player.Pause());
            facade.subMessage("pause_playing_control", args => m_player.Pause());
            facade.subMessage("player_control_playorpause", playOrPause);
            facade.subMessage("Player_control_stop", args => m_player.Stop());
            facade.subMessage("player_control_seek", args => m_player.SeekTo((float)args * m_player.GetDuration()));
            facade.subMessage("player_control_forwardorback", args => m_player.SeekTo(m_player.GetCurrentPosition() + ((bool)args ? STEP_TIME : -STEP_TIME)));
            facade.subMessage("Player_control_setvolume", args => m_player.SetVolume((float)args));
            facade.subMessage("start_loadfilm_control", args => loadFilm((string)args));
            facade.subMessage("player_releasemovie_data", args => release());
            facade.subMessage("normalui_control_filmname", args => m_filmName = (string)args);
            facade.subMessage("scene_model_change", modelChangeCall);
        }

        private void Update()
        {
            bool playing = m_player.GetPlayState() == PlayerController.PlayState.PLAY;
            if (playing != m_isPlaying)
            {
                m_isPlaying = playing;
                FacadeManager.instance.sendMessage("ui_Control_playorpauseicon", playing);
            }
            if (playing)
            {
                FacadeManager.instance.sendMessage("vrui_control_slidervalue", sliderValue());
            }
        }

        public Texture2D GetVideoTexture()
        {
            return m_player.GetVideoTexture();
        }

        private void playOrPause(object args)
        {
            if (m_player.GetPlayState() == PlayerController.PlayState.PLAY)
            {
                m_player.Pause();
            }
            else
            {
                m_player.Play();
            }
        }

        /// <summary>
        /// A film chosen in a list is in GameDataManager.FilmPath when its mode is sent: it starts,
        /// and its mode is the one to resume it in.
        /// </summary>
        private void modelChangeCall(object args)
        {
            if (GameDataManager.FilmPath != string.Empty && GameDataManager.FilmPath != m_url && loadFilm(GameDataManager.FilmPath))
            {
                GameDataManager.lastscenemodeEnum = (SceneModelEnum)(int)args;
            }
        }

        /// <summary>
        /// Plays the film at that url, going on with it when it is the open one; a film that can't
        /// be opened leaves the player stopped.
        /// </summary>
        private bool loadFilm(string url)
        {
            if (url != m_url)
            {
                m_url = string.Empty;
                if (!m_player.Open(url))
                {
                    Debug.LogError("PlayControl:: can't open " + url);
                    return false;
                }
                m_url = url;
                m_player.SetVolume(GameDataManager.Sound);
                GameDataManager.lastFilmPath = url;
                GameDataManager.lastFilmName = m_filmName;
            }
            m_player.Play();
            return true;
        }

        private void release()
        {
            m_player.Stop();
            m_player.Close();
            m_url = string.Empty;
        }

        private float sliderValue()
        {
            float duration = m_player.GetDuration();
            return duration > 0 ? m_player.GetCurrentPosition() / duration : 0f;
        }

        /// <summary>
        /// Seconds as "mm:ss".
        /// </summary>
        private static string timeText(float seconds)
        {
            int s = (int)seconds;
            return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
        }

        public void Dispose()
        {
            release();
        }
    }
}
