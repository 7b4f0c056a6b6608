using UnityEngine;

namespace WELVIZO.UI
{
	/// <summary>
	/// This pointer is a mouse replacement for use in VR apps.
	/// </summary>
	[RequireComponent( typeof( LineRenderer ) )]
	public abstract class PKTUIPointer : MonoBehaviour
	{
		protected LineRenderer lineRenderer;
		/// <summary>
		/// A value of zero or below means no limit. Update resets it to -1, so each limit lasts one
		/// frame.
		/// </summary>
		float _distanceLimit;

		////////////////// ABSTRACT //////////////////
		public abstract bool ButtonDown();
		public abstract bool ButtonUp();


		////////////////// VIRTUAL //////////////////
		/// <summary>
		/// Make sure any extended functions from this call base! Just want to save space...
		/// </summary>
		protected virtual void Awake()
		{
			lineRenderer = GetComponent<LineRenderer>();

			// Starts as a 5-unit line; Update rewrites the end point every frame.
			Vector3[] initLaserPositions = new Vector3[2] { Vector3.zero, new Vector3( 0f, 0f, 5f ) };
			lineRenderer.SetPositions( initLaserPositions );
			lineRenderer.enabled = false;
		}

		private void Start()
		{
			// Runs before this pointer is registered with the module.
			Initialize();

			// A new module object is added when none exists yet.
			if( WELVIZOInputModule.Instance == null )
				new GameObject().AddComponent<WELVIZOInputModule>();

			WELVIZOInputModule.Instance.AddPointer( this );
			// The pointer is enabled only while the module is.
			enabled = WELVIZOInputModule.Instance.enabled;
		}

		protected virtual void OnEnable()
		{
			lineRenderer.enabled = true;
		}

		protected virtual void OnDisable()
		{
			lineRenderer.enabled = false;
		}

		private void OnDestroy()
		{
			// The module may already be destroyed, for example when the scene unloads.
			if( WELVIZOInputModule.Instance != null )
				WELVIZOInputModule.Instance.RemovePointer( this );
		}

		/// <summary>
		/// Called after the pointer is added to the input module.
		/// </summary>
		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// Called when this pointer ray cast has entered a control
		/// </summary>
		/// <remarks>
		/// As this pointer moves around the environment, this would get hit first before OnButtonDown
		/// </remarks>
		/// <param name="control"> The control expliciting this call, for uniqueness </param>
		public virtual void OnEnterControl( GameObject control ) { }

		/// <summary>
		/// Called when this pointer ray cast has exit a control
		/// </summary>
		/// <param name="control"> The control expliciting this call, for uniqueness </param>
		public virtual void OnExitControl( GameObject control ) { }

		/// <summary>
		/// Updates the laser length from a forward ray cast and the current distance limit
		/// </summary>
		protected virtual void Update()
		{
			Ray ray = new Ray( transform.position, transform.forward );
			RaycastHit raycastHit;

			// Hits any collider. With no hit the laser is 100 units long.
			bool bHit = Physics.Raycast( ray, out raycastHit );

			float targetLength = 100f;
			if( bHit )
				targetLength = raycastHit.distance;

			// The limit can only shorten the laser: a hit at 8 with a limit of 3 gives 3.
			if( _distanceLimit > 0f )
				targetLength = Mathf.Min( targetLength, _distanceLimit );

			lineRenderer.SetPosition( 1, new Vector3( 0f, 0f, targetLength ) );

			// Callers must set the limit every frame before this Update. A call made later applies
			// to the next frame.
			_distanceLimit = -1f;
		}

		/// <summary>
		/// Set the distance from the source that this pointer claims valid
		/// </summary>
		/// <param name="distance">
		/// If you are calling this multiple times, the closest calling distance will be the final distance
		/// </param>
		public virtual void LimitLaserDistance( float distance )
		{
			// Negative distances are ignored. A 0 is stored, but Update treats it as no limit.
			if( distance < 0f )
				return;

			if( _distanceLimit < 0f )
			{
				_distanceLimit = distance;
				return;
			}

			// Keeps the shortest limit: calls with 4 and then 2 leave 2.
			_distanceLimit = Mathf.Min( _distanceLimit, distance );
		}
	}
}
