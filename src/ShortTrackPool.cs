/*
 * Holds fixed sets of skaters, fever skaters, shadows, coins, item boxes and balloons, collected
 * from child objects in Awake and handed out in rotation. Awake enqueues each child and
 * deactivates or removes it. Each Get method dequeues the front item and enqueues it again, so
 * items cycle round-robin and nothing ever leaves a queue. An item is handed out again after every
 * other item in its queue has been, whether or not it is still in use. Calling a Get method on an
 * empty queue throws from Queue.Dequeue.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class ShortTrackPool : MonoBehaviour { 
	public GameObject skaters;
	public GameObject skatersFever;
	public GameObject shadows;
	public GameObject coins;
	public GameObject itembox;
	public GameObject balloon;
	
	Queue<ShortTrackSkater> m_skaters = new Queue<ShortTrackSkater>();
	
	Queue<ShortTrackSkater> m_skatersFever = new Queue<ShortTrackSkater>();
	
	Queue<GameObject> m_shadows = new Queue<GameObject>();
	
	Queue<ShortTrackHurdle> m_coins = new Queue<ShortTrackHurdle>();
	
	Queue<ShortTrackHurdle> m_itemBox = new Queue<ShortTrackHurdle>();
	
	Queue<ShortTrackHurdle> m_balloon = new Queue<ShortTrackHurdle>();
	
	/// <summary>
	/// Count shortTrack skaters,
	/// </summary>
	public int Count
	{
		// The count stays fixed after Awake, because the Get methods put every item back.
		get { return m_skaters.Count;}
	}

	public int FeverCount
	{
		get { return m_skatersFever.Count; }
	}

	void Awake () 
	{
		/// skaters
		ShortTrackSkater[] skaterArray = skaters.GetComponentsInChildren<ShortTrackSkater>();
		
		foreach( ShortTrackSkater m in skaterArray )
		{
			m_skaters.Enqueue( m );
			m.SetActive( false );
		}
		
		/// Fever
		skaterArray = skatersFever.GetComponentsInChildren<ShortTrackSkater>();
		
		foreach( ShortTrackSkater m in skaterArray )
		{
			m_skatersFever.Enqueue( m );
			m.SetActive( false );
		}
		
		/// shadow
		foreach( Transform t in shadows.transform)
		{
			m_shadows.Enqueue( t.gameObject );
			t.gameObject.SetActive(false);
		}
		
		/// coin
		AddQueue<ShortTrackHurdle>(ref coins, ref m_coins);
		
		AddQueue<ShortTrackHurdle>(ref itembox, ref m_itemBox);
		
		AddQueue<ShortTrackHurdle>(ref balloon, ref m_balloon);
	}
	
	/// <summary>
	/// Every ShortTrackHurdle under the given object joins the queue, and Remove puts each into its
	/// starting state.
	/// </summary>
	public void AddQueue<T>(ref GameObject gobject, ref Queue<T> queue) where T : ShortTrackHurdle
	{
		T[] tarray = gobject.GetComponentsInChildren<T>();
		foreach(T component in tarray)
		{
			queue.Enqueue(component);
			component.Remove();
		}
	}

	public ShortTrackSkater GetSkater()
	{
		// Re-enqueueing moves the item to the back, so a pool of 3 returns A, B, C, A and so on.
		ShortTrackSkater temp = m_skaters.Dequeue();
		m_skaters.Enqueue(temp);
		return temp;
	}
	
	public ShortTrackSkater GetSkaterFever()
	{
		ShortTrackSkater temp = m_skatersFever.Dequeue();
		m_skatersFever.Enqueue(temp);
		return temp;
	}
	
	public GameObject GetShadow()
	{
		GameObject temp = m_shadows.Dequeue();
		m_shadows.Enqueue(temp);
		return temp;
	}
	
	public ShortTrackHurdle GetCoin()
	{
		ShortTrackHurdle temp = m_coins.Dequeue();
		m_coins.Enqueue(temp);
		return temp;
	}
	
	public ShortTrackHurdle GetItemBox()
	{
		ShortTrackHurdle temp = m_itemBox.Dequeue();
		m_itemBox.Enqueue(temp);
		return temp;
	}
	
	public ShortTrackHurdle GetBalloon()
	{
		ShortTrackHurdle temp = m_balloon.Dequeue();
		m_balloon.Enqueue(temp);
		return temp;
	}
}
