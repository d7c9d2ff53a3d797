using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter {
	/// <summary>
	/// This is a project specific object pool member.
	/// 
	/// This is how you can handle pooled object recycling.
	/// </summary>
	public class PoolMember : MonoBehaviour {

		// Whatever object pool this instance is a part of
		public Pool pool;

		/// <summary>
		/// Called when the behaviour becomes disabled.
		/// 
		/// This occurs when a behaviour is deactivated, which it is
		/// when you recycle it.
		/// </summary>
		void OnDisable() {
			// Next time the object pool is queried, this will be returned
			pool.nextThing = gameObject;
		}
	}
}
