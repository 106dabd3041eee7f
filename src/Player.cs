/*
 * Builds shop-preview mannequins from the scene's Player, and defines the Player singleton that
 * reads joystick input. CreateMannequin clones the Player's hierarchy once into a master
 * mannequin, then clones that master for each shop item and caches it on the item. Initialize
 * strips physics and most abilities, moves renderers to the Shop layer, and renders through the
 * item's camera into a texture shown by the item's skin image. The creatingMannequin flag lets the
 * cloned Player's Awake recognise the copy and stay quiet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;
using Drarelio;

public class Mannequin : Animal {
	protected static Mannequin mainMannequin;

	public static bool creatingMannequin { get; private set; }

	public CustomizeAbillity mainCustomize;
	public RenderTexture texture;
	public Camera camera;

	ShopItem shopItem;

    Transform selfTransform;
    Vector3 vecUp = Vector3.up;

	/// <summary>
	/// Returns the shop item's mannequin, creating it if needed. The first call builds the master
	/// from Player.Instance. Later calls clone the master. Every call re-parents the mannequin,
	/// re-runs Initialize and reassigns the skin texture.
	/// </summary>
	public static Mannequin CreateMannequin(ShopItem shopItem) {
		Mannequin output;
		if ( mainMannequin == null ) {
			creatingMannequin = true;
			output = new GameObject( "Mannequin", new Type[] { typeof( Mannequin ) } ).GetComponent<Mannequin>();
			// The clone's Player.Awake sees that an instance already exists, so it disables
			// itself. DestroyImmediate below then removes only the Player component and keeps the
			// child hierarchy.
			Player m = Instantiate( Player.Instance, output.transform );
			m.transform.Set( output.transform );
			m.transform.localScale = Vector3.one;
			output.transform.localScale = Vector3.one;
			m.mapMark = null;
			DestroyImmediate( m );
			shopItem.mannequin = output;
			mainMannequin = shopItem.mannequin;
			creatingMannequin = false;
		} else if ( shopItem.mannequin == null ) {
			output = ( shopItem.mannequin = Instantiate( mainMannequin, shopItem.transform.position, Quaternion.identity ) );
		} else {
			output = shopItem.mannequin;
		}

		// Each shop item gets its own camera once. The camera's first child marks where the
		// mannequin stands.
		if ( shopItem.mannequinTarget == null ) {
			shopItem.camera = Instantiate( GamePrefabs.Instance.mannequinCamera, shopItem.transform ).GetComponent<Camera>();
			shopItem.mannequinTarget = shopItem.camera.transform.GetChild( 0 );
			shopItem.camera.transform.localPosition = shopItem.camera.transform.localPosition.YZ();
		}
		output.transform.Set( shopItem.mannequinTarget, false, true );
		output.transform.localScale = mainMannequin.transform.localScale;

		output.camera = shopItem.camera;
		output.shopItem = shopItem;
		output.Initialize();

		if ( shopItem.skinImage==null || output.texture==null ) {
			Debug.Log( shopItem.name + shopItem.transform.parent.name + shopItem.transform.parent.parent.name );
		}
		shopItem.skinImage.texture = output.texture;

		return output;
	}

	protected override void Awake() {
        selfTransform = transform;
	}

	/// <summary>
	/// Must run after camera and shopItem are set, because the texture size comes from the item's
	/// skin image.
	/// </summary>
	public void Initialize() {
		Renderer[] renderers = GetComponentsInChildren<Renderer>( true );
		foreach ( Renderer r in renderers ) {
			r.gameObject.layer = LayerMask.NameToLayer( "Shop" );
		}

		Canvas canvas = transform.root.GetComponentInChildren<Canvas>();
		CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
		// With a reference height of 1080 and a canvas 2160 pixels tall, the factor is 2, so a
		// 200x300 image gets a 400x600 texture with a 16-bit depth buffer.
		float canvasScaleFactor = canvas.pixelRect.height / scaler.referenceResolution.y;
		Vector2 textureSize = shopItem.skinImage.rectTransform.rect.size * canvasScaleFactor;
		texture = new RenderTexture( (int)textureSize.x, (int)textureSize.y, 16 );
		texture.filterMode = FilterMode.Point;
		camera.targetTexture = texture;

		List<UnityEngine.Object> componentsToRemove = new List<UnityEngine.Object>();
		componentsToRemove.AddRange( GetComponentsInChildren<Rigidbody>( true ) );
		componentsToRemove.AddRange( GetComponentsInChildren<Collider>( true ) );

		List<Ability> abilitiesList = new List<Ability>( GetComponentsInChildren<Ability>( true ) );
		// Only active CustomizeAbillity components are kept and bound to this mannequin. The i--
		// keeps the loop index on the element that shifted into place.
		for ( int i = 0; i < abilitiesList.Count; ++i ) {
			if ( abilitiesList[i] as CustomizeAbillity && abilitiesList[i].gameObject.activeSelf ) {
				abilitiesList[i].animal = this;
				abilitiesList.RemoveAt( i-- );
			}
		}
		componentsToRemove.AddRange( abilitiesList.ToArray() );

		foreach ( UnityEngine.Object o in componentsToRemove ) {
			DestroyImmediate( o );
		}

		// Animal setup runs only here, after pruning, since Mannequin's own Awake just caches the
		// transform.
		base.Awake();

		foreach ( Animator a in animators ) {
			if ( a.isInitialized ) {
				// Unscaled time keeps the preview animating while Time.timeScale is zero.
				a.updateMode = AnimatorUpdateMode.UnscaledTime;
				a.SetFloat( "moveForward", 1 );
			}
		}

		selfTransform.localScale = Vector3.one;
	}

	protected override void InitializeAbilities() {
		collisionCheckers = new List<Ability>();
		abilities = new List<Ability>( GetComponentsInChildren<Ability>( true ) );
		foreach ( Ability ability in abilities ) {
			ability.animal = this;
		}

		abilitiesDictionary = new Dictionary<Type, Ability>();
		foreach ( Ability ability in abilities ) {
			// Only the first ability of each concrete type goes into the lookup.
			if ( !abilitiesDictionary.ContainsKey( ability.GetType() ) ) {
				abilitiesDictionary.Add( ability.GetType(), ability );
			}
		}

		// Every ability gets AbilityAwake before any gets AbilityStart.
		foreach ( Ability ability in abilities ) ability.AbilityAwake();
		foreach ( Ability ability in abilities ) ability.AbilityStart();
	}


	/// <summary>
	/// Refreshes rotation and animation at once on re-enable, but only after Initialize has filled
	/// animators.
	/// </summary>
	void OnEnable() {
		if ( animators != null ) {
			Update();
		}
	}

	protected override void Update() {
		if ( shopItem == null || !shopItem.freezeMannequin ) {
			// Sets an absolute angle rather than an increment, so the mannequin turns at 30
			// degrees per second; at 12 seconds of unscaled time it is back to 360.
			selfTransform.eulerAngles = Vector3.up * 30 * Time.unscaledTime;
		}
		if ( animators != null ) {
			foreach ( Animator a in animators ) {
				// Overrides the value 1 that Initialize set.
				a.SetFloat( "moveForward", 0.3f );
			}
		}
	}
}

public class Player : Animal {
	static Player instance;
	public static Player Instance {
		get {
			// Found lazily, and Awake assigns it as well.
			if ( instance == null ) {
				instance = FindObjectOfType<Player>();
			}
			return instance;
		}
	}

	[SerializeField] AnimationCurve joystickXMoveCurve;
	[SerializeField] Vector3 joystick;
	public Vector3 Joystick { get => joystick; }

	void Awake() {
		// Disables duplicates before base.Awake, so an extra Player, including a mannequin clone,
		// never runs Animal setup.
		if ( instance != null && instance != this ) {
			if ( !Mannequin.creatingMannequin ) {
				Debug.Log( "There is more than one player in scene! This 'Player' will be disabled." );
			}
			enabled = false;
			return;
		}
		instance = this;
		base.Awake();
	}

	protected override void Start() {
		base.Start();

		// Outside the scene named "game", every ability other than customisation is deactivated,
		// using this player as the deactivator.
		if ( !SceneManager.GetActiveScene().name.Equals( "game" ) ) {
			foreach ( Ability ability in abilities ) {
				if ( ability as CustomizeAbillity == null ) {
					ability.AddDeactivator( this );
				}
			}
		}

		if ( mapMark != null && MapController.Instance != null ) {
			// Replaces the map mark with a legend mark one unit below the map camera height.
			// Otherwise the existing mark is moved to that height.
			if ( MapLegendController.Instance != null && MapLegendController.Instance.HasType( LegendPointType.Player ) ) {
				Destroy( mapMark );
				mapMark = MapLegendController.Instance.CreateMapMark( LegendPointType.Player, transform, (MapController.Instance.cameraHeight - 1) );
				mapMarkTransform = mapMark.transform;
			} else {
				mapMarkTransform.position = transform.position.XZ( MapController.Instance.cameraHeight );
			}
		}


	}

	protected override void Update() {
		base.Update();

		joystick = new Vector3(
			CrossPlatformInputManager.GetAxis( "Horizontal" ),
			CrossPlatformInputManager.GetAxis( "Vertical" ),
			CrossPlatformInputManager.GetAxis( "Forward" )
		);
		// Only the horizontal axis is reshaped by the curve. The vertical and forward axes stay
		// raw.
		joystick.x = joystickXMoveCurve.Evaluate( joystick.x );
	}
}
