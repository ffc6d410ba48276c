/*
 * Keeps a stack of popup levels, each with its own current panel, queue of waiting panel sets and
 * list of shown panels, all picked by m_iCurrentLevel. The static Play and PlayBack calls show a
 * set at once when the level is idle or queue it; PlayPopup first raises the level, which
 * activates that level's parent objects and takes focus from the panels below. Each LateUpdate
 * releases a current panel that has started leaving or is inactive, then shows the next queued set
 * or, with none left, drops a level and refocuses the panels there. Panels are reparented under
 * per-level parents built under the GUI camera's anchors and stepped along z per level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopupPanelManager : MonoBehaviour
{
	public enum EUIPopupGacha
	{
		Diamond,
		Gold,
	}

	/// <summary>
	/// Pairs a main panel with sub panels shown alongside it; isBack makes all of them use BackIn
	/// instead of In.
	/// </summary>
	private class UIPopupPanelSet
	{
		public UIPopupPanel mainPanel;
		public UIPopupPanel[] subPanels = null;
		public bool isBack = false;
	}

	#region Member Variables
	private bool m_isAwake = false;

	private EUIPopupGacha m_currentGacha;

	/// <summary>
	/// Index into m_currentPopup, m_listLevelPopups and m_listPopup, kept from 0 to popupMaxLevel-1
	/// by LevelUp and LevelDown.
	/// </summary>
	private int m_iCurrentLevel;
	public int popupMaxLevel = 16;
	/// <summary>
	/// Local z step between consecutive level parents; with -135, level 3 sits at z -405.
	/// </summary>
	public float oneLevelZDepth = -135.0f;
	public float touchDefenceZ = -950.0f;
	public float anchorZ = 1000.0f;

	// popup stack.
	private List<UIPopupPanel> m_currentPopup = new List<UIPopupPanel>();
	/// <summary>
	/// One queue of waiting panel sets per level.
	/// </summary>
	private List<Queue<UIPopupPanelSet>> m_listPopup = new List<Queue<UIPopupPanelSet>>();

	// level にしたときに表示状態をリストアするデータ
	private List<LinkedList<UIPopupPanel>> m_listLevelPopups = new List<LinkedList<UIPopupPanel>>();

	// 階層 parent GameObject.
	private Dictionary<UIAnchor.Side, List<GameObject>> m_dictParentList = new Dictionary<UIAnchor.Side, List<GameObject>>();

	private GameObject m_inputDefence;

	/// <summary>
	/// The panel OutPopup may close: the last main panel shown, cleared by LevelDown and
	/// RemoveOutPopup, and refilled by Focus with the first live panel of the level.
	/// </summary>
	private UIPopupPanel m_topPanel;
	#endregion

	/// <summary>
	/// Finds a manager in the scene or creates one on a new GameObject, calling Awake directly so
	/// the parents and per-level lists exist before this getter returns.
	/// </summary>
	private static UIPopupPanelManager	Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(UIPopupPanelManager)) as UIPopupPanelManager;
				if (m_instance == null)
				{
					GameObject singleton = new GameObject("_UIPopupPanelManager");
					m_instance = singleton.AddComponent<UIPopupPanelManager>();
					m_instance.Awake();
				}
			}

			return m_instance;
		}
	}
	private static UIPopupPanelManager m_instance = null;

	/// <summary>
	/// The flag stops a second build when Unity calls Awake after Instance already has, which would
	/// otherwise double every per-level list.
	/// </summary>
	private void Awake()
	{
		if (!m_isAwake)
		{
			MakePopupParents();
			m_isAwake = true;
		}
	}

	private void LateUpdate()
	{
		UpdateCurrentLevel();
	}

	private void UpdateCurrentLevel()
	{
		if (CurrentPopupPanel != null)
		{
			// A panel that has begun leaving (IsFirstOut) or is disabled frees the level's slot.
			if (CurrentPopupPanel.IsFirstOut || !CurrentPopupPanel._activeSelf)
			{
				CurrentPopupPanel = null;
			}
		}

		if (CurrentPopupPanel == null)
		{
			if (0 < PopupQueue.Count)
			{
				UIPopupPanelSet popupPanel = PopupQueue.Dequeue();
				PopupPanelIn(popupPanel);
			}
			else
			{
				// With no current panel and an empty queue, the level drops by one each frame
				// until 0; at 0 LevelDown keeps the level but still clears m_topPanel and
				// refocuses.
				LevelDown();
			}
		}

		if (m_inputDefence != null)
		{
			// The defence collider is enabled only while the current panel plays its in or out
			// animation.
			m_inputDefence.SetActive(CurrentPopupPanel != null && CurrentPopupPanel.IsInOrOutAnimationPlaying);
		}
	}

	/// <summary>
	/// Builds popupMaxLevel empty parents under the first anchor of each side of the orthographic
	/// GUI camera. With no such camera no parents are built, but the per-level lists are, so the
	/// update and the getters still find level 0.
	/// </summary>
	private void MakePopupParents()
	{
		Object[] objects = FindObjectsOfType(typeof(UICamera));

		Transform GUICamera = null;

		foreach (Object _object in objects)
		{
			UICamera cam = (UICamera)_object;
			Camera camera = cam.GetComponent<Camera>();
			// The first orthographic UICamera on the GUI layer is used.
			if (camera.isOrthoGraphic && camera.gameObject.layer == LayerMask.NameToLayer("GUI"))
			{
				GUICamera = camera.transform;
				break;
			}
		}

		if (GUICamera == null)
		{
			for (int i = 0; i < popupMaxLevel; i++)
			{
				m_currentPopup.Add(null);
				m_listLevelPopups.Add(new LinkedList<UIPopupPanel>());
				m_listPopup.Add(new Queue<UIPopupPanelSet>());
			}
			return;
		}

		Dictionary<UIAnchor.Side, Transform> dictFirstGameObject = new Dictionary<UIAnchor.Side, Transform>();
		int count = GUICamera.childCount;
		for (int i = 0; i < count; i++)
		{
			Transform child = GUICamera.GetChild(i);
			UIAnchor anchor = child.GetComponent<UIAnchor>();
			if (anchor == null)
			{
				continue;
			}
			// Only the first anchor of each side is used, and it is moved anchorZ further along z.
			if (m_dictParentList.ContainsKey(anchor.side) == false)
			{
				m_dictParentList.Add(anchor.side, new List<GameObject>());
				dictFirstGameObject.Add(anchor.side, child);

				Vector3 position = anchor.transform.localPosition;
				position.z += anchorZ;
				anchor.transform.localPosition = position;
			}
		}

		// With no anchors under the camera, the camera itself becomes the Center parent.
		if (m_dictParentList.Count == 0)
		{
			m_dictParentList.Add(UIAnchor.Side.Center, new List<GameObject>());
			dictFirstGameObject.Add(UIAnchor.Side.Center, GUICamera);
		}

		foreach (KeyValuePair<UIAnchor.Side, List<GameObject>> anchorSides in m_dictParentList)
		{
			Vector3 position = Vector3.zero;
			for (int i = 0; i < popupMaxLevel; i++)
			{
				GameObject gameObject = new GameObject(i.ToString());
				gameObject.transform.parent = dictFirstGameObject[anchorSides.Key];
				gameObject.transform.localPosition = position;
				gameObject.transform.localScale = Vector3.one;
				gameObject.layer = GUICamera.gameObject.layer;

				// Center parents above level 0 get a thin 2000x2000 box collider centred half a
				// level behind them (local z +67.5 for a step of -135).
				if (0 < i && anchorSides.Key == UIAnchor.Side.Center)
				{
					BoxCollider collider = gameObject.AddComponent<BoxCollider>();
					collider.center = new Vector3(0.0f, 0.0f, -oneLevelZDepth * 0.5f);
					collider.size = new Vector3(2000.0f, 2000.0f, 0.1f);
				}

				position.z += oneLevelZDepth;
				// Only level 0 starts active; LevelUp activates the higher levels.
				gameObject.SetActive(i==0);

				anchorSides.Value.Add(gameObject);
				// The per-level lists grow by popupMaxLevel for each side, so indices 0 to
				// popupMaxLevel-1 always exist.
				m_currentPopup.Add(null);
				m_listLevelPopups.Add(new LinkedList<UIPopupPanel>());
				m_listPopup.Add(new Queue<UIPopupPanelSet>());
			}

			if (anchorSides.Key == UIAnchor.Side.Center)
			{
				// A single TouchDefence collider under the Center parent at touchDefenceZ, left
				// inactive until UpdateCurrentLevel enables it.
				m_inputDefence = new GameObject("TouchDefence");
				m_inputDefence.transform.parent = dictFirstGameObject[anchorSides.Key];
				m_inputDefence.transform.localPosition = new Vector3(0.0f, 0.0f, touchDefenceZ);
				m_inputDefence.transform.localScale = Vector3.one;
				m_inputDefence.layer = GUICamera.gameObject.layer;

				BoxCollider collider = m_inputDefence.AddComponent<BoxCollider>();
				collider.size = new Vector3(2000.0f, 2000.0f, 0.1f);
				m_inputDefence.SetActive(false);
			}
		}
	}

	#region Play Popup
	/// <summary>
	/// LevelUp runs before the idle check, so the set is shown or queued on the new level.
	/// </summary>
	private void	PlayPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels, bool isLevelUp)
	{
		if (popupPanel == null)
		{
			return;
		}

		if (isLevelUp)
		{
			LevelUp();
		}

		UIPopupPanelSet popupPanelSet = new UIPopupPanelSet();
		popupPanelSet.mainPanel = popupPanel;
		popupPanelSet.subPanels = subPanels;
		popupPanelSet.isBack = false;

		// Shown at once only when this level is idle; otherwise UpdateCurrentLevel dequeues it
		// after the current panel leaves.
		if (CurrentPopupPanel == null && PopupQueue.Count == 0)
		{
			PopupPanelIn(popupPanelSet);
		}
		else
		{
			PopupQueue.Enqueue(popupPanelSet);
		}
	}

	/// <summary>
	/// Like PlayPopup without a level change, marking the set so its panels use BackIn.
	/// </summary>
	private void PlayBackPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		UIPopupPanelSet popupPanelSet = new UIPopupPanelSet();
		popupPanelSet.mainPanel = popupPanel;
		popupPanelSet.subPanels = subPanels;
		popupPanelSet.isBack = true;

		if (CurrentPopupPanel == null && PopupQueue.Count == 0)
		{
			PopupPanelIn(popupPanelSet);
		}
		else
		{
			PopupQueue.Enqueue(popupPanelSet);
		}
	}

	/// <summary>
	/// Sub panels are parented and started before the main panel; each is added once to the level's
	/// list so Focus reaches it later.
	/// </summary>
	private void PopupPanelIn(UIPopupPanelSet panelSet)
	{
		CurrentPopupPanel = panelSet.mainPanel;

		SetPopupPanelParent(panelSet.mainPanel);

		if (CurrentLevelPopups.Contains(panelSet.mainPanel) == false)
		{
			CurrentLevelPopups.AddLast(panelSet.mainPanel);
		}

		if (panelSet.subPanels != null)
		{
			foreach (UIPopupPanel subpanel in panelSet.subPanels)
			{
				if (subpanel != null)
				{
					SetPopupPanelParent(subpanel);

					if (panelSet.isBack == false)
					{
						subpanel.In();
					}
					else
					{
						subpanel.BackIn();
					}

					if (CurrentLevelPopups.Contains(subpanel) == false)
					{
						CurrentLevelPopups.AddLast(subpanel);
					}
				}
			}
		}

		if (panelSet.isBack == false)
		{
			panelSet.mainPanel.In();
		}
		else
		{
			panelSet.mainPanel.BackIn();
		}

		m_topPanel = panelSet.mainPanel;
	}

	/// <summary>
	/// Panels flagged IsIn3DCamera keep their parent; others move under the current level's parent
	/// for their anchor side, and their local position, scale and rotation are put back after the
	/// parent change.
	/// </summary>
	private void SetPopupPanelParent(UIPopupPanel uiPopupPanel)
	{
		if (uiPopupPanel.IsIn3DCamera)
		{
			return;
		}

		Transform transform = uiPopupPanel.transform;
		Vector3 position = transform.localPosition;
		Vector3 scale = transform.localScale;
		Quaternion rotation = transform.localRotation;

		transform.parent = GetParentTransform(uiPopupPanel.AnchorSide, m_iCurrentLevel);
		transform.localPosition = position;
		transform.localScale = scale;
		transform.localRotation = rotation;
	}
	#endregion

	#region Manage Level
	private void LevelUp()
	{
		// Clamped at popupMaxLevel-1: with 16 levels, a call at level 15 toggles no parent and
		// keeps the level, but still unfocuses the panels.
		int nextLevel = Mathf.Min(popupMaxLevel-1, m_iCurrentLevel+1);

		if (m_iCurrentLevel != nextLevel)
		{
			SetParentActive(true, nextLevel);
		}

		// Runs before the level changes, so it unfocuses the panels of the level being left.
		Focus(false);

		m_iCurrentLevel = nextLevel;
	}

	private void LevelDown()
	{
		int nextLevel = Mathf.Max(0, m_iCurrentLevel-1);

		if (m_iCurrentLevel != nextLevel)
		{
			// Deactivates the parents of the level being left, not the one being entered.
			SetParentActive(false, m_iCurrentLevel);
		}

		m_iCurrentLevel = nextLevel;

		m_topPanel = null;

		// m_topPanel was cleared first, so Focus sets it to the first live panel of the lower
		// level.
		Focus(true);
	}

	/// <summary>
	/// Removal waits until after the loop because changing a LinkedList during foreach throws.
	/// </summary>
	private void Focus(bool isFocus)
	{
		List<UIPopupPanel> removeList = new List<UIPopupPanel>();

		foreach (UIPopupPanel uiPopupPanel in CurrentLevelPopups)
		{
			if (uiPopupPanel == null || !uiPopupPanel._activeSelf)
			{
				removeList.Add(uiPopupPanel);
				continue;
			}

			if (m_topPanel == null)
			{
				m_topPanel = uiPopupPanel;
			}

			if (isFocus)
			{
				uiPopupPanel.Focus();
			}
			else
			{
				uiPopupPanel.LostFocus();
			}
		}

		foreach (UIPopupPanel removeObject in removeList)
		{
			CurrentLevelPopups.Remove(removeObject);
		}
	}
	#endregion

	#region Utilities
	/// <summary>
	/// Sides with no parents fall back to Center.
	/// </summary>
	Transform GetParentTransform(UIAnchor.Side side, int level)
	{
		if (m_dictParentList.ContainsKey(side) == false)
		{
			side = UIAnchor.Side.Center;
		}

		return m_dictParentList[side][level].transform;
	}

	void SetParentActive(bool isActive, int level)
	{
		foreach (KeyValuePair<UIAnchor.Side, List<GameObject>> anchorSides in m_dictParentList)
		{
			anchorSides.Value[level].SetActive(isActive);
		}
	}
	#endregion

	#region Properties
	// level 0 にいるかどうか.
	private bool _IsProcessed
	{
		get
		{
			return m_iCurrentLevel == 0 && CurrentPopupPanel == null && PopupQueue.Count == 0;
		}
	}
	/// <summary>
	/// Returns the number of sets waiting on the current level.
	/// </summary>
	private int _IsPopupQueueCount
	{
		get
		{
			return PopupQueue.Count;
		}
	}

	/// <summary>
	/// Reads and writes the slot of the current level, so a level change switches which panel this
	/// returns.
	/// </summary>
	private UIPopupPanel CurrentPopupPanel
	{
		get
		{
			return m_currentPopup[m_iCurrentLevel];
		}
		set
		{
			m_currentPopup[m_iCurrentLevel] = value;
		}
	}

	private LinkedList<UIPopupPanel> CurrentLevelPopups
	{
		get
		{
			return m_listLevelPopups[m_iCurrentLevel];
		}
	}

	private Queue<UIPopupPanelSet> PopupQueue
	{
		get
		{
			return m_listPopup[m_iCurrentLevel];
		}
	}

	public static int CurrentLevel
	{
		get
		{
			return Instance.m_iCurrentLevel;
		}
	}

	public static bool IsActiveInputDefence
	{
		get
		{
			return Instance.m_inputDefence != null && Instance.m_inputDefence.activeSelf;
		}
	}

	// level 0 にいるかどうか.
	public static bool IsProcessed
	{
		get
		{
			return Instance._IsProcessed;
		}
	}

	public static int IsPopupQueueCount
	{
		get
		{
			return Instance._IsPopupQueueCount;
		}
	}

	public static UIPopupPanel CurrentMainPopupPanel
	{
		get
		{
			return Instance.CurrentPopupPanel;
		}
	}

	public static EUIPopupGacha CurrentGacha
	{
		get
		{
			return Instance.m_currentGacha;
		}
		set
		{
			Instance.m_currentGacha = value;
		}
	}
	#endregion

	#region Play
	public static void	Play(UIPopupPanel popupPanel)
	{
		Instance.PlayPopup(popupPanel, null, false);
	}

	public static void	Play(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		Instance.PlayPopup(popupPanel, subPanels, false);
	}

	public static void PlayBack(UIPopupPanel popupPanel)
	{
		Instance.PlayBackPopup(popupPanel, null);
	}

	public static void PlayBack(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		Instance.PlayBackPopup(popupPanel, subPanels);
	}

	public static void	PlayPopup(UIPopupPanel popupPanel)
	{
		Instance.PlayPopup(popupPanel, null, true);
	}

	public static void	PlayPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		Instance.PlayPopup(popupPanel, subPanels, true);
	}
	#endregion

	#region Out
	/// <summary>
	/// Only the top panel is closed; calls for any other panel do nothing.
	/// </summary>
	public static void OutPopup(UIPopupPanel currentPopup)
	{
		if (Instance.m_topPanel == currentPopup)
		{
			currentPopup.Out();
		}
	}

	public static bool IsOutPopup(UIPopupPanel currentPopup)
	{
		return (Instance.m_topPanel == currentPopup);
	}

	public static void RemoveOutPopup()
	{
		Instance.m_topPanel = null;
	}
	#endregion
}
