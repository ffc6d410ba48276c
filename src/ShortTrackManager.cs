/*
 * Drives a skating race by keeping one list of skaters (the player, pooled AI racers, fever racers
 * and an optional friend) and running every frame phase over it, all idle while the player is in
 * the Ready state. Start places the player and three AI racers, and Update spawns more racers over
 * time and advances the game steps. FixedUpdate checks every pair of skaters for passing, fever
 * crashes and body contact. LateUpdate drops inactive skaters, sorts the rest front to back and
 * gives each its Order, which Collide reads on the next physics step. It also hands out the
 * special-move items from the player's rank backwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShortTrackManager : MonoBehaviour {
	public ShortTrackFriend friend;

	/// <summary>
	/// Countdown in seconds to the next AI spawn; it starts at zero, so the first spawn check
	/// passes on the first Update that runs past Ready.
	/// </summary>
	private float m_addSkater;
	private int m_step;
	/// <summary>
	/// AI racers spawned so far, compared with the pool's Count to cap spawning; fever racers and
	/// the friend are not counted.
	/// </summary>
	private int m_aiCount;
	private bool m_isMakeFriend;
	/// <summary>
	/// Last seen IsMaxFever value, so fever racers spawn only on the change from false to true and
	/// not on every frame.
	/// </summary>
	private bool m_prevFever;

	/// <summary>
	/// Every skater that takes part in pair checks and ranking; inactive ones are removed in
	/// LateUpdate.
	/// </summary>
	private List<ShortTrackSkater> m_skaters = new List<ShortTrackSkater>();

	private void Awake() {
		this.m_isMakeFriend = true;
		this.m_aiCount = 0;
	}

	private void Start() {
		this.friend.MakeEnemyList();

		ShortTrackGameSystem.Instance.Player.Shadow = ShortTrackGameSystem.Instance.ObjectPool.GetShadow();
		ShortTrackGameSystem.Instance.Player.Shadow.SetActive(true);
		ShortTrackGameSystem.Instance.Player.SetPosition(25.0f, 1.2f, ShortTrackDefine.GetMinSpeed(), false);
		this.m_skaters.Add(ShortTrackGameSystem.Instance.Player);

		// Three AI racers start level with the player at x 25, in side lanes 3.6, 6.0 and 8.4 (1.2
		// + 2.4 × 1..3).
		for (int i = 0; i < 3; i++) {
			var skater = ShortTrackGameSystem.Instance.ObjectPool.GetSkater();
			{
				skater.Shadow = ShortTrackGameSystem.Instance.ObjectPool.GetShadow();
				skater.Shadow.SetActive(true);
				skater.SetActive(true);
				skater.SetPosition(25.0f, 1.2f + 2.4f * (i + 1), ShortTrackDefine.GetMinSpeed(), false);
				skater.SetHurdle();
				this.m_skaters.Add(skater);

				this.m_aiCount++;
			}
		}

	}

	private void FixedUpdate() {
		if (ShortTrackGameSystem.Instance.Player.CurrentState == ShortTrackDefine.SkaterState.Ready) {
			return;
		}

		var s0 = (ShortTrackSkater)null;
		var s1 = (ShortTrackSkater)null;
		var forceDir = Vector3.zero;

		// Visits each ordered pair of non-crashed skaters, so every pair is checked twice per step
		// with the roles swapped; OverTake and Crash only act when the first one is the player.
		for (int itrage0 = 0; itrage0 < this.m_skaters.Count; itrage0++) {
			s0 = this.m_skaters[itrage0];
			if (s0.IsCrash) {
				continue;
			}
			for (int itrage1 = 0; itrage1 < this.m_skaters.Count; itrage1++) {
				s1 = this.m_skaters[itrage1];
				if (s1.IsCrash) {
					continue;
				}
				if (s0 != s1) {
					forceDir = s0.RealPosition - s1.RealPosition;
					this.OverTake(ref s0, ref s1, ref forceDir);
					// Contact means the centres are within the sum of both radii; a fever crash
					// replaces the normal push-apart.
					if (forceDir.magnitude <= s0.radius + s1.radius) {
						if (this.Crash(ref s0, ref s1)) {
							continue;
						}
						this.Collide(ref s0, ref s1, ref forceDir);
					}
				}
			}
		}
	}

    private void Update() {
		if (ShortTrackGameSystem.Instance.Player.CurrentState == ShortTrackDefine.SkaterState.Ready) {
			return;
		}

		// Advances one game step each time CurrentTime reaches the current threshold, and stops at
		// the last index of stepTimeRange.
		if (this.m_step < ShortTrackDefine.stepTimeRange.Length - 1) {
			if (ShortTrackGameSystem.Instance.CurrentTime >= ShortTrackDefine.stepTimeRange[this.m_step]) {
				this.m_step = Mathf.Clamp(this.m_step + 1, 0, ShortTrackDefine.stepTimeRange.Length - 1);
				ShortTrackGameSystem.Instance.NextGameStep();
			}
		}

		if (this.m_prevFever != ShortTrackGameSystem.Instance.IsMaxFever) {
			this.m_prevFever = ShortTrackGameSystem.Instance.IsMaxFever;
			if (this.m_prevFever) {
				for (int i = 0; i < ShortTrackGameSystem.Instance.ObjectPool.FeverCount; i++) {
					var skater = ShortTrackGameSystem.Instance.ObjectPool.GetSkaterFever();
					{
						if (skater.Shadow == null) {
							skater.Shadow = ShortTrackGameSystem.Instance.ObjectPool.GetShadow();
						}
						skater.Shadow.SetActive(true);
						skater.SetActive(true);
						// Fever racers spawn ahead of the player, spaced 5 apart: with the player
						// at x 40 they land at 50, 55, 60 and so on.
						var posX = ShortTrackGameSystem.Instance.Player.RealPosition.x + (10.0f + 5.0f * i);
						skater.SetPosition(posX, Random.Range(0.5f, ShortTrackDefine.GetTrackWidth() * 0.5f), ShortTrackDefine.GetMinSpeed(), true);
						skater.SetHurdle();
						this.m_skaters.Add(skater);
					}
				}
			}
		}

		this.m_addSkater -= Time.deltaTime;

		// Once a second a new AI racer joins at half the track's total distance, until the pool's
		// Count is reached.
		if (this.m_addSkater <= 0.0f) {
			this.m_addSkater = 1.0f;
			if (this.m_aiCount < ShortTrackGameSystem.Instance.ObjectPool.Count) {
				var skater = ShortTrackGameSystem.Instance.ObjectPool.GetSkater();
				{
					skater.Shadow = ShortTrackGameSystem.Instance.ObjectPool.GetShadow();
					skater.Shadow.SetActive(true);
					skater.SetActive(true);
					var posX = ShortTrackGameSystem.Instance.TrackPath.TotalDistance * 0.5f;
					skater.SetPosition(posX, Random.Range(0.5f, ShortTrackDefine.GetTrackWidth() * 0.5f), ShortTrackDefine.GetMinSpeed(), true);
					skater.SetHurdle();
					this.m_skaters.Add(skater);

					this.m_aiCount++;
				}
			}
		}

		// The friend is set up once, on the first frame the player is in Play, and targets the
		// player.
		if (this.m_isMakeFriend && this.friend != null && ShortTrackGameSystem.Instance.Player.CurrentState == ShortTrackDefine.SkaterState.Play) {
			this.m_isMakeFriend = false;
	
			this.friend.target = ShortTrackGameSystem.Instance.Player;

			this.friend.Shadow = ShortTrackGameSystem.Instance.ObjectPool.GetShadow();
			this.friend.Shadow.SetActive(true);
			this.friend.SetActive(true);
			this.friend.SetPosition(0, 1.0f, ShortTrackDefine.GetMinSpeed(), true);
			this.friend.ResetPosition();
			this.m_skaters.Add(this.friend);
		}
	}

	void LateUpdate() {
		if (ShortTrackGameSystem.Instance.Player.CurrentState == ShortTrackDefine.SkaterState.Ready) {
			return;
		}

		// Index advances only when a skater is kept, because RemoveAt shifts the next one into the
		// same slot.
		for (int i = 0; i < this.m_skaters.Count; ) {
			if (this.m_skaters[i]._activeSelf == false) {
				this.m_skaters.RemoveAt(i);
			} else {
				i++;
			}
		}

		// After sorting, Order 0 is the skater furthest along x, and a larger Order means further
		// behind.
		this.m_skaters.Sort(SortOrder);

		// These stay -1 when no skater matches, and each one ends on the last matching index.
		var playerOrder = -1;
		var itemBoxOrder = -1;
		var balloonOrder = -1;

		for (int i = 0; i < this.m_skaters.Count; i++) {
			this.m_skaters[i].Order = i;
			if (this.m_skaters[i].isPlayer == true) {
				playerOrder = i;
			}
			if (this.m_skaters[i].CurrentHurdleType == ShortTrackDefine.HurdleType.ItemBox) {
				itemBoxOrder = i;
			}
			if (this.m_skaters[i].CurrentHurdleType == ShortTrackDefine.HurdleType.Balloon) {
				balloonOrder = i;
			}
		}

		// 필살기 - 아이템박스
		if(ShortTrackGameSystem.Instance.IsItemBox == true) {
			if (itemBoxOrder >= 0) {
				this.m_skaters[itemBoxOrder].RemoveHurdle();
			}
			// Walks backwards from the player's rank with wraparound and deploys on every skater
			// except the player. With 4 skaters and the player at 2, it deploys on 1, 0 and 3. The
			// last pass steps back onto the player without deploying, so playerOrder ends where it
			// started.
			for (int i = 0; i < this.m_skaters.Count; ) {
				i++;

				playerOrder--;
				if (playerOrder < 0) {
					playerOrder = this.m_skaters.Count - 1;
				}
				if (i < this.m_skaters.Count) {
					this.m_skaters[playerOrder].DeployItem();
				}
			}
		}

		// 필살기 - 풍선
		if (ShortTrackGameSystem.Instance.IsBalloon == true) {
			if (balloonOrder >= 0) {
				this.m_skaters[balloonOrder].RemoveHurdle();
			}
			// Begins from the same player rank, because the item box walk leaves playerOrder
			// unchanged.
			for (int i = 0; i < this.m_skaters.Count;) {
				i++;

				playerOrder--;
				if (playerOrder < 0) {
					playerOrder = this.m_skaters.Count - 1;
				}
				if (i < this.m_skaters.Count) {
					this.m_skaters[playerOrder].DeployItem();
				}
			}
		}

		// 필살기 - 코인
		if (ShortTrackGameSystem.Instance.IsCoinBonus > 0) {
			// Unlike the walks above, it has no index check, so it can reach the player as its
			// last deploy (1, 0, 3, 2 in the same example). It stops early once IsCoinBonus is no
			// longer positive.
			for (int i = 0; ShortTrackGameSystem.Instance.IsCoinBonus > 0 && i < this.m_skaters.Count;) {
				i++;

				playerOrder--;
				if (playerOrder < 0) {
					playerOrder = this.m_skaters.Count - 1;
				}
				this.m_skaters[playerOrder].DeployItem();
			}
		}
	}

	/// <summary>
	/// Counts a take-out only after the player has been logged as behind a racer within 10 units
	/// and then gets ahead of it (dir.x &gt; 0) before the gap grows past 10. Here dir is the
	/// player's position minus the other's.
	/// </summary>
	private void OverTake(ref ShortTrackSkater p0, ref ShortTrackSkater p1, ref Vector3 dir) {
		// 뒤에서 빠릴 때 추월
		if (p0.isPlayer == true && p1.isPlayer == false && p0.CurrentState == ShortTrackDefine.SkaterState.Play && p0.IsFever == false) {
			if (dir.magnitude <= 10.0f) {
				var takeOut = false;

				for (int i = 0; i < p0.DeathNote.Count; i++) {
					if (p0.DeathNote[i] == p1) {
						takeOut = true;
						// 스코어 추가
						if (dir.x > 0.0f) {
							p0.DeathNote.RemoveAt(i);
							ShortTrackGameSystem.Instance.AddPoint(ShortTrackDefine.Score.TakeOut);
							p0.OverTake();
							p1.Hit(p1._position - p0._position);
						}
						break;
					}
				}

				// Logs a racer in DeathNote only while the player is behind it; the friend is
				// never logged.
				if (takeOut == false && dir.x < 0.0f) {
					if (p1.isFriend == false) {
						p0.DeathNote.Add(p1);
					}
				}
			} else {
				// Moving more than 10 units away clears the entry, so a pass has to happen while
				// the two are still close.
				for (int i = 0; i < p0.DeathNote.Count; i++) {
					if (p0.DeathNote[i] == p1) {
						p0.DeathNote.RemoveAt(i);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// In fever the player scores Crash points on any contact with a non-player, including the
	/// friend, which is not crashed. Returning true skips Collide for that pair.
	/// </summary>
	private bool Crash(ref ShortTrackSkater p0, ref ShortTrackSkater p1) {
		if (p0.isPlayer == true && p1.isPlayer == false && p0.CurrentState == ShortTrackDefine.SkaterState.Play && p0.IsFever == true) {
			ShortTrackGameSystem.Instance.AddPoint(ShortTrackDefine.Score.Crash);
			if (p1.isFriend == false) {
				p1.Crash(p1._position - p0._position);
			}
			return true;
		}
		return false;
	}

	public void Finish() {
		for (int i = 0; i < this.m_skaters.Count; i++) {
			this.m_skaters[i].Finish();
		}
	}

	/// <summary>
	/// Sorts by x in descending order; equal x keeps no particular order.
	/// </summary>
	private int SortOrder(ShortTrackSkater p0, ShortTrackSkater p1) {
		if (p0.RealPosition.x > p1.RealPosition.x) {
			return -1;
		}
		if (p0.RealPosition.x < p1.RealPosition.x) {
			return 1;
		}
		return 0;
	}

	private void Collide(ref ShortTrackSkater p0, ref ShortTrackSkater p1, ref Vector3 dir) {
		if (p0 == p1) {
			return;
		}

		// Push strength grows as the gap shrinks: with radii of 0.5 each, a gap of 0.5 and a 0.02
		// s step, vel is 1 / 0.5 × 0.02 × 3 = 0.12.
		var vel = (p0.radius + p1.radius) / dir.magnitude * Time.fixedDeltaTime * 3.0f;
		// Uses the Order from the last LateUpdate, so the skater behind (larger Order) is the one
		// that gets moved. If it is faster, it is also steered sideways along Vector3.up, positive
		// only when it is below the leader's lane and the leader is at least two radii off the
		// edge.
		if (p0.Order > p1.Order) {
			p0.Force -= dir.normalized * vel;
			p0.Dodge();
			if (p0.Speed > p1.Speed) {
				if (p0.SidePosition >= p1.SidePosition) {
					p0.Force -= Vector3.up * vel;
				} else {
					if (p1.SidePosition >= p0.radius + p0.radius) {
						p0.Force += Vector3.up * vel;
					} else {
						p0.Force -= Vector3.up * vel;
					}
				}
			}
		} else if (p0.Order < p1.Order) {
			p1.Force += dir.normalized * vel;
			if (p1.Speed > p0.Speed) {
				p0.Push();
				if (p1.SidePosition >= p0.SidePosition) {
					p1.Force -= Vector3.up * vel;
				} else {
					if (p0.SidePosition >= p1.radius + p1.radius) {
						p1.Force += Vector3.up * vel;
					} else {
						p1.Force -= Vector3.up * vel;
					}
				}
			}
		}
	}
}
