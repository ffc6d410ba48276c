using UnityEngine;

/// <summary>
/// Main bobsleigh scene: readies and starts the run, asks the track for item boxes and coins, and at
/// time over lets the sled run out to the finish gate and stop before the game ends.
/// </summary>
public class BobsleighMainGame : GameBase
{
    // Each coin item turns this many of the next star rows into coins.
    private const int CoinRows = 10;

    void Start()
    {
        InitGame();
        BobsleighGameSystem.Instance.Init(this);
        SetGameSystemBase(BobsleighGameSystem.Instance);
        BobsleighGameSystem.Instance.InitTiltAverage();
        ReadyGame();
    }

    void Update()
    {
        if (CurrentGameState == GameState.Ready)
        {
            // Play begins once the ready popup has finished.
            if (UIPopupPanelManager.IsProcessed)
            {
                PlayGame();
            }
        }
        if (CurrentGameState == GameState.Play)
        {
            UpdatePlay();
        }
    }

    private void UpdatePlay()
    {
        BobsleighGameSystem system = BobsleighGameSystem.Instance;
        // Time over stops new hurdles; the game ends once the sled has stopped past the finish gate.
        if (!system.IsTimeOver && IsGameOver)
        {
            system.IsTimeOver = true;
        }
        if (system.IsFinish)
        {
            EndGame();
            return;
        }

        if (itemManager.IsDoItem)
        {
            DoItem(itemManager.DoItemType);
            itemManager.NextItem(CurrentTime);
            itemManager.ItemDone();
        }
        // The pattern lays the item box on the next row that has room for it.
        if (itemManager.IsItemTime(CurrentTime))
        {
            system.DeployItemBox = true;
            itemManager.NextItem(CurrentTime);
        }
    }

    private void DoItem(CommonDefine.ItemType itemType)
    {
        if (itemType == CommonDefine.ItemType.AddCoin)
        {
            PlayCoin();
        }
        BobsleighGameSystem.Instance.DoItem(itemType);
    }

    public override void PlayCoin()
    {
        BobsleighGameSystem.Instance.DeployCoin += CoinRows;
    }

    protected override void OnReadyGame()
    {
        PlayReadyPopupPanel();
    }

    protected override void OnPlayGame()
    {
        itemManager.NextItem(0.0f);
    }

    protected override void OnPauseGame()
    {
    }

    protected override void OnResumeGame()
    {
        // Extra time clears time over, so the track goes on past the finish rail.
        BobsleighGameSystem.Instance.IsTimeOver = false;
    }

    protected override void OnEndGame()
    {
    }

    protected override void OnExitGame()
    {
    }

    protected override void OnChangeState(GameState state)
    {
        if (state == GameState.Finish)
        {
            BobsleighGameSystem.Instance.SaveTiltAverage();
        }
        else if (state == GameState.Result)
        {
            PlayFinishPopupPanel();
        }
    }
}
