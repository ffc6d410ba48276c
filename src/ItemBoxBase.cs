/*
 * Base for timed item boxes. Play opens a window lasting item_box_livetime past the given time,
 * UpdateTime closes it through Stop once that time has passed, and DoItem hands the box's item
 * type to the ItemManager. Subclasses supply the show and hide behaviour through OnPlay and
 * OnStop.
 */
using UnityEngine;

/**
 * アイテムボックスベース
 */
public abstract class ItemBoxBase : MonoBehaviourObject {
	public ItemManager itemManager;

	public AudioClip doItemAudioClip;

	private bool m_isPlay;
	private float m_fStopTime;

	private CommonDefine.ItemType m_itemType;
	public CommonDefine.ItemType ItemType {
		get { return m_itemType; }
	}

	protected abstract void OnPlay();
	protected abstract void OnStop();

	/**
	 * 実行
	 */
	public void Play(float currentTime) {
		m_isPlay = true;
		m_fStopTime = currentTime + CommonDefine.item_box_livetime;
		this.OnPlay();
	}

	/**
	 * 中断
	 */
	public void Stop() {
		m_isPlay = false;
		this.OnStop();
	}

	/**
	 * 更新処理
	 */
	public void UpdateTime(float currentTime) {
		// Stops only while playing, so an expired box calls Stop once rather than every frame;
		// OnUpdateTime runs on every call either way.
		if (m_isPlay == true && m_fStopTime < currentTime) {
			this.Stop();
		}

		this.OnUpdateTime(currentTime);
	}

	/// <summary>
	/// アイテムタイプをセット.
	/// </summary>
	/// <param name="itemType"></param>
	public void SetItemType(CommonDefine.ItemType itemType) {
		m_itemType = itemType;
	}

	/// <summary>
	/// item取得
	/// </summary>
	public void DoItem() {
		//アイテム処理.
		if (itemManager != null) {
			this.itemManager.DoItem(m_itemType);
		}

		//ゲームアイテムボックスキー・デジ（429）専用、アイテム取得音
		if (doItemAudioClip != null) {
			AudioManager.Instance.PlayAudioClip(this.doItemAudioClip);
		}
	}

	/// <summary>
	/// 実行中かを返す
	/// </summary>
	public bool is_play() {
		return m_isPlay;
	}

	protected virtual void OnUpdateTime(float currentTime) {
	}


}
