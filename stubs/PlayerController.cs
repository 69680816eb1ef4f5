// Stand-in for the video player plugin: it opens a film file (its length and frame size read from
// the file's header with TagLibSharp), moves its position with the frame time while playing, and
// hands out a texture of the frame size once its first frame is there. It decodes no pictures;
// it prints each volume that it is given.
using System;
using System.Globalization;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public enum PlayState
    {
        PLAY,
        PAUSE,
        STOP
    }

    private PlayState m_state = PlayState.STOP;
    private float m_duration;
    private float m_position;
    private int m_width;
    private int m_height;
    private Texture2D m_texture;

    public float volume { get; private set; } = 1f;

    /// <summary>Opens a film by path or file:// url, stopped at its start; false when the file
    /// can't be read as a film.</summary>
    public bool Open(string url)
    {
        Close();
        string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring("file://".Length) : url;
        try
        {
            using (TagLib.File file = TagLib.File.Create(path))
            {
                if ((file.Properties.MediaTypes & TagLib.MediaTypes.Video) == 0)
                {
                    return false;
                }
                m_duration = (float)file.Properties.Duration.TotalSeconds;
                m_width = file.Properties.VideoWidth;
                m_height = file.Properties.VideoHeight;
            }
        }
        catch (Exception e)
        {
            Debug.Log("PlayerController: " + e.Message);
            return false;
        }
        return true;
    }

    public void Close()
    {
        m_state = PlayState.STOP;
        m_duration = m_position = 0;
        m_texture = null;
    }

    public void Play()
    {
        if (m_duration > 0)
        {
            m_state = PlayState.PLAY;
        }
    }

    public void Pause()
    {
        if (m_state == PlayState.PLAY)
        {
            m_state = PlayState.PAUSE;
        }
    }

    public void Stop()
    {
        m_state = PlayState.STOP;
        m_position = 0;
    }

    public void SeekTo(float seconds)
    {
        m_position = Math.Max(0, Math.Min(m_duration, seconds));
    }

    public void SetVolume(float volume)
    {
        this.volume = volume;
        Console.WriteLine("[player] volume " + volume.ToString(CultureInfo.InvariantCulture));
    }

    public PlayState GetPlayState()
    {
        return m_state;
    }

    public float GetDuration()
    {
        return m_duration;
    }

    public float GetCurrentPosition()
    {
        return m_position;
    }

    public Texture2D GetVideoTexture()
    {
        return m_texture;
    }

    private void Update()
    {
        if (m_state != PlayState.PLAY)
        {
            return;
        }
        if (m_texture == null)
        {
            m_texture = new Texture2D(m_width, m_height) { name = "video" };
        }
        m_position += Time.deltaTime;
        if (m_position >= m_duration)
        {
            m_position = m_duration;
            m_state = PlayState.STOP;
        }
    }
}
