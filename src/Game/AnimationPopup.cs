using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game
{
	/// <summary>
	/// The base popup relies on an Image on the same object.
	/// </summary>
	[RequireComponent (typeof (Image))]
	public abstract class AnimationPopup : Popup {
		[SerializeField]
		protected Button m_BtnClose;

		[SerializeField]
		protected AnimationClip m_AnimShow;

		[SerializeField]
		protected AnimationClip m_AnimHide;
		protected Animation m_Animation;

		public override void Awake ()
		{
			base.Awake ();
			// The Animation component is only fetched or added when a clip exists, so the clip
			// calls below that rely on it sit inside the same conditions.
			if (m_AnimShow != null || m_AnimHide != null) {
				//If Animation is not initialized
				if (m_Animation == null) {
					//Get one is available in gameobject
					m_Animation = gameObject.GetComponent<Animation> ();
				}
				if (m_Animation == null) {
					//Try to add one animation component if not exist
					m_Animation = gameObject.AddComponent<Animation> ();
				}
				//Stop autoplay
				m_Animation.playAutomatically = false;
			}
			//Add trigger RootHide() to the end of aniamtion hide
			if (m_AnimHide != null) {
				AddEventToEndHideAnim ();
			}
			if (m_BtnClose != null) {
				m_BtnClose.onClick.AddListener (Hide);
			}
			if (m_AnimShow != null) {
				m_Animation.AddClip (m_AnimShow, m_AnimShow.name);
			}
			if (m_AnimHide != null) {
				m_Animation.AddClip (m_AnimHide, m_AnimHide.name);
			}
		}

		/// <summary>
		/// Adds the event to end hide animation.
		/// IN the end of hiding animation popup. the Function RootHide() will be called
		/// </summary>
		void AddEventToEndHideAnim ()
		{
			AnimationEvent animEvent = new AnimationEvent ();
			// The event sits at the last moment of the hide clip so the root is deactivated only
			// after the clip has fully played.
			animEvent.time = m_AnimHide.length;
			animEvent.functionName = "RootHide";
			animEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
			// AddEvent changes the clip asset itself, so every Awake that uses the same clip adds
			// another RootHide event to it.
			m_AnimHide.AddEvent (animEvent);
		}

		/// <summary>
		/// Adds the close listener at close button.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public void AddCloseListener (UnityAction listener)
		{
			if (m_BtnClose != null) {
				m_BtnClose.onClick.AddListener (listener);
			}
		}

		/// <summary>
		/// Removes the close listener at close button.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public void RemoveCloseListener (UnityAction listener)
		{
			if (m_BtnClose != null) {
				m_BtnClose.onClick.RemoveListener (listener);
			}
		}

		public override void Show ()
		{
			base.Show ();
			if (m_AnimShow != null) {
				m_Animation.clip = m_AnimShow;
				m_Animation.Play ();
			}
		}

		/// <summary>
		/// Called by name from the animation event, so renaming it breaks hiding silently because
		/// DontRequireReceiver suppresses the error.
		/// </summary>
		void RootHide ()
		{
			//Stop run update of PopupManager
			IsHided = true;
			// Stop blurry effect
			m_BgPopup.enabled = false;
			//Hide Popup
			m_Root.gameObject.SetActive (false);
		}

		public override void Hide ()
		{
			base.Hide ();
			if (m_AnimHide != null) {
				m_Animation.clip = m_AnimHide;
				m_Animation.Play ();
			} else {
				// With no hide clip there is no event to wait for, so the root is hidden at once.
				RootHide ();
			}
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			if (m_BtnClose != null) {
				m_BtnClose.onClick.RemoveAllListeners ();
			}
		}
	}
}
