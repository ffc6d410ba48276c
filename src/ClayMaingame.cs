/*
 * Drives the clay-shooting match. Start wires the game system to this game and moves to Ready.
 * Update waits for popup panels before starting play. During play it launches target rounds on a
 * random timer and applies items the item manager triggers. It ends the game once it is over.
 */
using UnityEngine;

public class ClayMaingame : GameBase
{
  public ClayTargetManager clayTargetManager;
  public ClayUI clayUI;
  private float m_fNextRoundTime;

  private void Start()
  {
    this.InitGame();
    ClayGameSystem.Instance.Init(this);
    this.SetGameSystemBase(ClayGameSystem.Instance);
    this.ReadyGame();
    this.clayUI.Init();
  }

  private void Update()
  {
    if (this.CurrentGameState == GameBase.GameState.Ready)
      this.UpdateReady();
    if (this.CurrentGameState != GameBase.GameState.Play)
      return;
    this.UpdatePlay();
  }

  private void UpdateReady()
  {
    if (!UIPopupPanelManager.IsProcessed)
      return;
    this.PlayGame();
  }

  private void UpdatePlay()
  {
    // A next-round time of 0 means no round is scheduled yet; OnPlayGame starts the first one.
    if (this.m_fNextRoundTime > 0f && this.m_fNextRoundTime < ClayGameSystem.Instance.CurrentTime)
      this.NextRound();
    if (this.itemManager.IsDoItem)
    {
      this.DoItem(this.itemManager.DoItemType);
      this.itemManager.ItemDone();
      // Once this item is applied, the next one is scheduled from the current time.
      this.itemManager.NextItem(this.CurrentTime);
    }
    if (!this.IsGameOver)
      return;
    this.EndGame();
  }

  private void NextRound()
  {
    this.clayTargetManager.Play();
    // Each round schedules the next after a random delay drawn for the current difficulty.
    this.m_fNextRoundTime = ClayGameSystem.Instance.CurrentTime + ClayGameSystem.Instance.NextRoundDelay;
  }

  private void DoItem(CommonDefine.ItemType itemType)
  {
    // An AddCoin item also spawns coin targets before the game system applies it.
    if (itemType == CommonDefine.ItemType.AddCoin)
      this.PlayCoin();
    ClayGameSystem.Instance.DoItem(itemType);
    if (!(this.clayUI != null))
      return;
    this.clayUI.PlayItem(itemType);
  }

  protected override void OnReadyGame()
  {
    this.PlayReadyPopupPanel();
  }

  protected override void OnPlayGame()
  {
    this.itemManager.NextItem(0.0f);
    this.NextRound();
  }

  protected override void OnPauseGame()
  {
  }

  protected override void OnResumeGame()
  {
  }

  protected override void OnEndGame()
  {
  }

  protected override void OnExitGame()
  {
  }

  protected override void OnChangeState(GameBase.GameState state)
  {
    if (state != GameBase.GameState.Result)
      return;
    this.PlayFinishPopupPanel();
  }

  public override void PlayCoin()
  {
    this.clayTargetManager.PlayCoin(CommonDefine.item_coin_count);
  }
}
