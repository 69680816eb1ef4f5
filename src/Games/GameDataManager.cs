using System.Collections.Generic;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// The player's shared data: the chosen film, the last scan, the film to resume, the volume,
    /// and the thumbnails loaded so far by url.
    /// </summary>
    public class GameDataManager
    {
        private static GameDataManager m_instance;

        /// <summary>
        /// The film chosen to play.
        /// </summary>
        public static string FilmPath = string.Empty;

        /// <summary>
        /// The last scan's result (ScrollViewControl's format); empty before any scan.
        /// </summary>
        public static string thumbnildata = string.Empty;

        /// <summary>
        /// The film that played last, its name and mode; empty and EXIT_RELEASE when none did.
        /// </summary>
        public static string lastFilmPath = string.Empty;
        public static string lastFilmName = string.Empty;
        public static SceneModelEnum lastscenemodeEnum = SceneModelEnum.EXIT_RELEASE;

        /// <summary>
        /// The volume, 0 to 1.
        /// </summary>
        public static float Sound = 1f;

        private readonly Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

        public static GameDataManager instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GameDataManager();
                }
                return m_instance;
            }
        }

        public Texture2D getTexture2d(string url)
        {
            Texture2D tex;
            return m_textures.TryGetValue(url, out tex) ? tex : null;
        }

        public void setTexture2d(string url, Texture2D tex)
        {
            m_textures[url] = tex;
        }
    }
}
