/*
 * Runs a short timed camera shake and then puts the camera back where it started. initialize
 * records the camera's rest position, stores the shake type and starts at step 1. After that,
 * updae_timer is called once per frame. It adds the current step's offset to the camera's present
 * position, so offsets build up over the frames within a step. Once the steps run out, it restores
 * the rest position and returns true.
 */
using UnityEngine;

//=========================================================
public class BoxingCamShake {
	
	float[] fshake0 = new float[] {
		-4.0f, 4.0f,-3.0f, 3.0f,-3.0f, 3.0f,-3.0f, 3.0f,
	};
	
	/// <summary>
	/// Types 1 and 2 use these three-step tables; type 2 steps through its table twice as fast as
	/// the others.
	/// </summary>
	float[] fshake1 = new float[] {
		-4.0f,-1.0f, 2.0f,
	};
	
	float[] fshake2 = new float[] {
		 4.0f, 1.0f,-2.0f,
	};
	
	/// <summary>
	/// Set once by initialize, and read on every later call to updae_timer.
	/// </summary>
	Camera				m_camera;
	Vector3				m_camposition;
	/// <summary>
	/// Types 0 and 4 share the eight-step table, 4 at double amplitude, while 1 and 2 use three
	/// steps; other values apply no offset.
	/// </summary>
	int					m_type;
	/// <summary>
	/// This is a 1-based step index into the active table, and 0 means the shake has finished.
	/// </summary>
	int					m_camshake;
	float				m_timer_shake;
	//=======================================================
	public bool updae_timer() {
		
		Vector3 pos = m_camera.transform.position;
		if ( m_type == 0 || m_type == 4 ) {
			if ( m_camshake > 0 ) {
				
				// As an example, type 0 at step 1 adds -4 × 0.007 = -0.028 to both x and y each
				// frame, and type 4 adds -0.056.
				pos.y += fshake0[ m_camshake - 1] * 0.007f * (m_type == 0 ? 1.0f : 2.0f);
				pos.x += fshake0[ m_camshake - 1] * 0.007f * (m_type == 0 ? 1.0f : 2.0f);
				m_timer_shake += Time.deltaTime;
				if ( m_timer_shake > 0.04f ) {
					m_timer_shake = 0.0f;
					// Each step lasts a little over 0.04 s; when the index passes 8 it wraps to 0,
					// which ends the shake.
					if ( ++m_camshake > 8 ) {
						m_camshake = 0;
					}
				}
			}
		}
		else if ( m_type == 1 ) {
			if ( m_camshake > 0 ) {
				
				pos.y += fshake1[ m_camshake - 1] * 0.007f;
				pos.x += fshake1[ m_camshake - 1] * 0.5f * 0.007f;
				m_timer_shake += Time.deltaTime;
				if ( m_timer_shake > 0.04f ) {
					m_timer_shake = 0.0f;
					if ( ++m_camshake > 3 ) {
						m_camshake = 0;
					}
				}
			}
		}
		else if ( m_type == 2 ) {
			if ( m_camshake > 0 ) {
				pos.x += fshake2[ m_camshake - 1] * 0.3f* 0.007f;
				pos.y += fshake2[ m_camshake - 1] * 0.3f* 0.007f;
				m_timer_shake += Time.deltaTime;
				if ( m_timer_shake > 0.02f ) {
					m_timer_shake = 0.0f;
					if ( ++m_camshake > 3 ) {
						m_camshake = 0;
					}
				}
			}
		}
		
		if ( m_camshake <= 0 ) m_camera.transform.position = m_camposition;
		else m_camera.transform.position = pos;
		
		return (m_camshake <= 0);
	}
	
	public void initialize( int type, Camera cam1 ) {
		m_camera = cam1;
		m_type = type;
		m_camposition = new Vector3( m_camera.transform.position.x, m_camera.transform.position.y, m_camera.transform.position.z );
		
		m_camshake = 1;
	}
}
