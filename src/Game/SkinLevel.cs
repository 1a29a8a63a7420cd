/*
 * Serializable level record holding song metadata and links, the music clip, the tile layout text,
 * the theme and item sprite sources, the config, and runtime progress counters. Tile data is
 * parsed lazily on the first Data access: JSON entries are sorted by x, numbered, and given
 * sprites found first in the theme and then in the item data.
 */
using UnityEngine;
using System.Linq;

namespace Game{
	[System.Serializable]
	public class SkinLevel : Data
	{
		public string Artist{get { return m_ArtistSound; } }
		public string TitleSound{get { return m_TitleSound; } }
		public string GenreSound{get { return m_GenreSound; } }
		public string MoodSound{get { return m_MoodSound; } }
		public string UrlYouTube{get { return m_UrlYouTube; } }
		public string UrlSoundCloud{get { return m_UrlSoundCloud; } }
		public string UrlFacebook{get { return m_UrlFacebook; } }
		public string UrlTwitter{get { return m_UrlTwitter; } }

		[SerializeField]
		protected string m_ArtistSound;
		[SerializeField]
		protected string m_TitleSound;
		[SerializeField]
		protected string m_GenreSound;
		[SerializeField]
		protected string m_MoodSound;
		[SerializeField]
		protected string m_UrlYouTube;
		[SerializeField]
		protected string m_UrlSoundCloud;
		[SerializeField]
		protected string m_UrlFacebook;
		[SerializeField]
		protected string m_UrlTwitter;
		[SerializeField]
		protected string m_AssetName;

		public string MoreDetails{get { return m_MoreDetails; } }
		[SerializeField]
		protected string m_MoreDetails;

		public int Percent{ get; set;}
		public int Attempt{ get; set;}
		public int JumpNum { get; set;}
		public int Version{ get; set;}
		public int UseNumHelper{ get; set;}

        protected TileInfo[] m_Data; 

		[SerializeField]
		protected AudioClip m_Sound;
		[SerializeField]
		protected TextAsset m_TextAssetData;
		[SerializeField]
		protected ThemeData m_ThemeData;
        [SerializeField]
        protected ItemData m_ItemData;
        [SerializeField]
        protected LevelConfig m_Config;
		public ThemeData Theme{get{ return m_ThemeData;}}
        public LevelConfig Config { get { return m_Config; } }
        public ItemData ItemData { get { return m_ItemData; } }
		public AudioClip Sound{get{ return m_Sound;}}
			public int Index{ get; set; }
		protected int m_Star;
		/// <summary>
		/// Writes only while the stored value is below 3. Once 3 is stored, every later assignment
		/// is ignored, lower ones included.
		/// </summary>
		public int Star{
			get{ return m_Star;}
			set{ if (m_Star < 3) {
					m_Star = value;
				}
			}
		}
		
        /// <summary>
        /// The result is cached. Without a theme, LoadData leaves m_Data null, so each access
        /// retries and returns null.
        /// </summary>
        public TileInfo[] Data {
            get {
                if(m_Data==null){
                    LoadData();
                }
                return m_Data;
            }
        }

        protected void LoadData()
        {
            if (m_ThemeData != null)
            {
                // m_TextAssetData must be set whenever a theme is set.
                var data = JsonHelper.ToList<TileInfo>(m_TextAssetData.text);
                // OrderBy is stable, so tiles with equal x keep their order from the text.
                m_Data = data.OrderBy(x => x.Pos.x).ToArray();
                for (int i = 0; i < m_Data.Length; i++)
                {
                    // The index is the tile's position after sorting by x, not its order in the
                    // text.
                    m_Data[i].Index = i;
                    var name = m_Data[i].SpriteName;
                    var sp = m_ThemeData.Search(name);
                    if (sp == null)
                    {
                        // Falls back to the item data only when the theme search returns null;
                        // whatever that search returns is stored.
                        sp = m_ItemData.Search(name);
                    }
                    m_Data[i].Sprite = sp;
                }
            }
        }
	}
}
