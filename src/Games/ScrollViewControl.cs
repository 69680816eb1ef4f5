using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using U3DFrameWork;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// The film list: scans the film folder for films and shows the result a page of cells at a
    /// time. The result is kept as one line a film, "name|path|thumbnail path".
    /// </summary>
    public class ScrollViewControl : MonoBehaviour
    {
        /// <summary>
        /// The folder searched for films, with its subfolders.
        /// </summary>
        public static string scanFolder = "/sdcard/";

        private static readonly string[] FILM_EXTENSIONS = { ".mp4", ".mkv", ".avi", ".mov" };

        /// <summary>
        /// One scan at a time, shared by every list.
        /// </summary>
        private static bool s_isScan;

        /// <summary>
        /// The cells of one page.
        /// </summary>
        public ItemCell[] itemCells;

        private readonly List<ItemDataFileVO> m_files = new List<ItemDataFileVO>();

        private int m_page;

        private void Awake()
        {
            FacadeManager.instance.subMessageReturn("bool_is_scan", isScan);
            if (!FacadeManager.instance.hasMessage("setstatus_is_scan", setScanStatus))
            {
                FacadeManager.instance.subMessage("setstatus_is_scan", setScanStatus);
            }
        }

        private static object isScan(object args)
        {
            return s_isScan;
        }

        private static void setScanStatus(object args)
        {
            s_isScan = (bool)args;
        }

        public void startScanFile()
        {
            if (s_isScan)
            {
                return;
            }
            StartCoroutine(scanFile());
        }

        /// <summary>
        /// Searches one folder a frame, then keeps and sends the result.
        /// </summary>
        private IEnumerator scanFile()
        {
            s_isScan = true;
            FacadeManager.instance.sendMessage("normalui_control_setscanloadingstatus", true);
            StringBuilder data = new StringBuilder();
            int count = 0;
            Stack<string> folders = new Stack<string>();
            folders.Push(scanFolder);
            while (folders.Count > 0)
            {
                string[] files;
                string[] subfolders;
                try
                {
                    string folder = folders.Pop();
                    files = Directory.GetFiles(folder);
                    subfolders = Directory.GetDirectories(folder);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // A folder that can't be read holds no films for us.
                    continue;
                }
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (Array.IndexOf(FILM_EXTENSIONS, Path.GetExtension(file).ToLowerInvariant()) < 0)
                    {
                        continue;
                    }
                    string thumb = Path.ChangeExtension(file, ".jpg");
                    if (!File.Exists(thumb))
                    {
                        thumb = Path.ChangeExtension(file, ".png");
                    }
                    data.Append(Path.GetFileName(file)).Append('|').Append(file).Append('|').Append(thumb).Append('\n');
                    count++;
                }
                foreach (string sub in subfolders)
                {
                    folders.Push(sub);
                }
                yield return null;
            }
            GameDataManager.thumbnildata = data.ToString();
            s_isScan = false;
            FacadeManager.instance.sendMessage("normalui_control_setscanloadingstatus", false);
            FacadeManager.instance.sendMessage("ui_control_scan", GameDataManager.thumbnildata);
            FacadeManager.instance.sendMessage("ui_show_nonelocalfiletip", count == 0);
        }

        /// <summary>
        /// Takes a scan's result and shows its first page.
        /// </summary>
        public void LoadData(object args)
        {
            m_files.Clear();
            foreach (string line in ((string)args).Split('\n'))
            {
                string[] fields = line.Split('|');
                if (fields.Length == 3)
                {
                    m_files.Add(new ItemDataFileVO { fileName = fields[0], filePath = fields[1], fileThumPath = fields[2] });
                }
            }
            m_page = 0;
            showPage();
        }

        /// <summary>
        /// Empties the list and hides its cells.
        /// </summary>
        public void ResetViewGroup()
        {
            m_files.Clear();
            m_page = 0;
            showPage();
        }

        /// <summary>
        /// The page before, if any.
        /// </summary>
        public void updateFrontData()
        {
            if (m_page > 0)
            {
                m_page--;
                showPage();
            }
        }

        /// <summary>
        /// The page after, if any.
        /// </summary>
        public void updateBehindData()
        {
            if ((m_page + 1) * itemCells.Length < m_files.Count)
            {
                m_page++;
                showPage();
            }
        }

        private void showPage()
        {
            for (int i = 0; i < itemCells.Length; i++)
            {
                int index = m_page * itemCells.Length + i;
                itemCells[i].gameObject.SetActive(index < m_files.Count);
                if (index < m_files.Count)
                {
                    itemCells[i].setData(m_files[index]);
                }
            }
        }
    }
}
