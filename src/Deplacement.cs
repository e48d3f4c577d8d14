/*
 * Drives a first-person player body that can also be viewed in third person: keyboard input
 * becomes collision-checked translations, mouse input becomes body yaw, camera pitch and
 * third-person orbit, and ground probes turn the height dropped since the last grounded frame into
 * fall damage. FixedUpdate builds the movement vectors from the arrow actions and hands them to
 * Move. Update handles camera bob and shake, ground checks, jumping, zoom and the momentum that
 * keeps the body moving briefly after the keys are released. Awake must run first, because every
 * other method uses the child transforms, cameras and sibling components it caches. Water, ladder,
 * crouch, death and level-load entry points change the same shared flags and the same rigidbody
 * settings.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class Deplacement : MonoBehaviour
{
	[HideInInspector]
	public bool inDialogue;
	/// <summary>
	/// Stays -1 while the body is free; any other value blocks Move and Crouch, and MouseLook
	/// copies it into the body's yaw while in third person, so it holds an angle in degrees.
	/// </summary>
	public int seated = -1;
	public Siege seatedOn;
	public bool crouched;
	public bool onLadder;
	public bool isGrounded;
	public bool isGliding;
	[HideInInspector]
	public float derniereHauteur;
	public bool underWater;
	public bool swimming;
	private bool modeScreenshot;
	private Material skyboxBase;
	public Material skyboxUW;
	private bool walkAnimationFPS = true;
	public Texture2D crouchedIcon;
	private Rigidbody rigidB;
	private CharacterController characterController;
	private AnimatorManager animatorManager;
	private bool isEditor;
	private DragRigidbody sDragRigibody;
	private Timer Timers;
	private Stats sStats;
	private Inventory Inventaire;
	private AudioPlayer sAudioPlayer;
	private cb sLookAtMiddle;
	private Camera[] cameras;
	private Transform brasD;
	private Transform[] jambes;
	private CapsuleCollider cCollider;
	private bool active = true;
	private float idleSince;
	private float shakingCameraForce;
	private float shakingCameraTimer;
	private Vector3 cameraBasePos;
	/// <summary>
	/// Set from the HeadBobbing preference. 0 turns the bob off and makes Move play footsteps
	/// itself; 1 and 2 scale the bob amplitude (0.025 per step) and choose which footstep threshold
	/// Update uses.
	/// </summary>
	private int headbobForce = 2;
	private bool canBreath = true;
	private int headbobDirection = 1;
	private float mouseSensitivityX = 5.2f;
	private float mouseSensitivityY = 5.2f;
	private int mouseInversion = 1;
	[HideInInspector]
	public bool stunned;
	/// <summary>
	/// Base distances per fixed step: x for forward, y for backward and z for sideways moves. The
	/// screenshot mode multiplies it by five on entry and divides it by five on exit.
	/// </summary>
	private Vector3 vitesse = new Vector3(0.065f, 0.025f, 0.04f);
	/// <summary>
	/// Start-up slowdown. FixedUpdate subtracts speedDivision / 50 from vitesse, and the slowdown
	/// shrinks while a key is held on the ground, so walking ramps up from a slow start.
	/// </summary>
	private float speedDivision = 2;
	/// <summary>
	/// Last displacement that Move actually applied. Update keeps replaying it, decaying, after
	/// every direction key is released.
	/// </summary>
	private Vector3 momentum;
	private bool momentumReversed;
	private bool directionKeyPressed;
	private Transform cameraTrans;
	private Transform cameraThird;
	private bool cameraThirdFaceCamera;
	private Transform cameraEquipement;
	private Transform cameraAlwaysDrawn;
	private Transform teteTrans;
	/// <summary>
	/// Third-person zoom step, from 0 (first person) to 5. Each step moves the third-person camera
	/// child 0.8 units along local z.
	/// </summary>
	public int cameraDezoom;
	/// <summary>
	/// Distance that CheckCamera has pulled the third-person camera forward to avoid walls.
	/// ReinitCheckCamera gives it back.
	/// </summary>
	private float tempZoom;
	public GUISkin cSkin;

	public Deplacement()
	{
	}

	public void Awake()
	{
		isEditor = Application.isEditor;
		StaticVariables.playerTr = transform;
		StaticVariables.Init();
		// DragRigidbody is read from the CameraPlayer child, and IsGrounded uses it to ignore the
		// object currently being dragged.
		sDragRigibody = (DragRigidbody)transform.Find("CameraPlayer").GetComponent(typeof(DragRigidbody));
		gameObject.hideFlags = HideFlags.DontUnloadUnusedAsset;
		DontDestroyOnLoad(gameObject);
		useGUILayout = false;

		// The language is chosen only on the first run. It is 1 when the system language name
		// contains "French" and 0 otherwise.
		if (!PlayerPrefs.HasKey("Language"))
		{
			string systemLanguage = Application.systemLanguage.ToString();

			if (systemLanguage.Contains("French") || systemLanguage.Contains("french"))
				PlayerPrefs.SetInt("Language", 1);
			else
				PlayerPrefs.SetInt("Language", 0);
		}

		animatorManager = (AnimatorManager)GetComponent(typeof(AnimatorManager));
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
		rigidB = (Rigidbody)GetComponent(typeof(Rigidbody));

		// With a CharacterController present the Rigidbody is destroyed, and later `if (rigidB)`
		// checks then fall through as if there were none.
		if (characterController)
			Destroy(rigidB);

		cCollider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
		Inventaire = (Inventory)GetComponent(typeof(Inventory));
		sLookAtMiddle = (cb)GetComponent(typeof(cb));
		Timers = (Timer)GetComponent(typeof(Timer));
		sStats = (Stats)GetComponent(typeof(Stats));
		sAudioPlayer = (AudioPlayer)GetComponent(typeof(AudioPlayer));
		cameraTrans = transform.Find("CameraPlayer");
		cameraBasePos = cameraTrans.localPosition;
		cameraThird = transform.Find("CameraThird");
		cameraEquipement = transform.Find("CameraEquipement");
		cameraAlwaysDrawn = GameObject.Find("CamAlwaysDraw").transform;
		teteTrans = transform.Find("Tete");
		brasD = transform.Find("BrasDroit");
		jambes = new Transform[2];
		jambes[0] = transform.Find("JambeD");
		jambes[1] = transform.Find("JambeG");
		// Slot 0 is the first-person camera, slot 1 the always-drawn overlay camera, and slot 2
		// the sky camera. ChangeView toggles slot 1, and RefreshPlayerPrefs sets the FOV of slots
		// 0 and 2.
		cameras = new Camera[3];
		cameras[0] = (Camera)GameObject.Find("CameraPlayer").GetComponent(typeof(Camera));
		cameras[1] = (Camera)cameraAlwaysDrawn.GetComponent(typeof(Camera));
		cameras[2] = (Camera)GameObject.Find("CamSky").GetComponent(typeof(Camera));
		// Starts the fall-height reference at the spawn height so the first landing does not count
		// a fall from Y = 0.
		ReinitHauteurChute();
		RefreshPlayerPrefs();
	}

	public void FixedUpdate()
	{
		// While loading, during the end credits, in dialogue or after DeathAnimation has cleared
		// active, neither gravity nor input movement runs.
		if (StaticVariables.isInLoadingScreen || StaticVariables.generiqueFin || inDialogue || !active)
			return;

		// Adds extra downward force each fixed step only while airborne and not held by water, a
		// ladder or the screenshot mode.
		if (!isGrounded && !swimming && !underWater && !onLadder && !modeScreenshot)
			if (rigidB)
				rigidB.AddForce(Vector3.down * 250);

		if (!isGrounded)
		{
			IsGrounded(true, false);

			// The 2 second grace after a level loads avoids flagging a fall while the body settles
			// at spawn.
			if (!isGrounded && !onLadder && Time.timeSinceLevelLoad > 2)
				SetAsFalling(true);
		}

		// Runs when there is no Rigidbody or when it is not kinematic.
		if (rigidB && !rigidB.isKinematic || !rigidB)
		{
			if (cameras[0].enabled)
			{
				bool keyDownTest = cInput.GetKey("Down");
				bool keyUpTest = cInput.GetKey("Up");
				bool keyLeftTest = cInput.GetKey("Left");
				bool keyRightTest = cInput.GetKey("Right");
				Vector3 direction = new Vector3(0, 0, 0);
				Vector3 Axe1 = new Vector3(0, 0, 0);
				Vector3 Axe2 = new Vector3(0, 0, 0);
				bool directionInverse = false;
				bool keyPressed = false;

				if (keyUpTest || keyDownTest || keyLeftTest || keyRightTest)
					keyPressed = true;

				// The slowdown only decays while a key is held on the ground. Lerping 10% toward 0
				// each step takes 2.5 to 2.25, then 2.025, and so on, and it snaps to 0 once below
				// 0.001.
				if (speedDivision > 0) //Ralentir au fil du temps
				{
					if (keyPressed && isGrounded)
					{
						float cibleSpeedDivision = 0;

						speedDivision = Mathf.Lerp(speedDivision, cibleSpeedDivision, 0.1f);

						if (speedDivision < 0.001f)
							speedDivision = 0;
					}
				}

				float vitesseDiv = speedDivision / 50;

				if (onLadder)
					vitesseDiv = 0;

				// Example with speedDivision 2.5: vitesseDiv is 0.05, so the result is (0.015,
				// -0.025, 0.015). The checks below raise y to the 0.01 floor, and holding Up or
				// Down takes z down another 0.025 to -0.01, which is clamped to 0.
				Vector3 vitesseTemp = vitesse - new Vector3(vitesseDiv, vitesseDiv, vitesseDiv / 2);

				if (keyUpTest || keyDownTest)
					vitesseTemp.z -= vitesseDiv / 2;

				float minSpeed = 0.01f;

				if (vitesseTemp.x < 0)
					vitesseTemp.x = 0;

				if (vitesseTemp.y < minSpeed)
					vitesseTemp.y = minSpeed;

				if (vitesseTemp.z < 0)
					vitesseTemp.z = 0;

				// Swimming or crouching ignores the ramp and uses a flat 65% of the base speed.
				if (swimming || crouched)
					vitesseTemp = vitesse * 0.65f;

				if (!isGliding)
				{
					if (keyUpTest)
					{
						if (onLadder)
						{
							// On a ladder, Up climbs when the camera pitches upward (x of 270 or
							// more) and descends when it pitches far down (70 to 100). Otherwise
							// it steps forward off the ladder through the plain Move overload.
							float cameraX = cameraTrans.localEulerAngles.x;

							if (cameraX >= 270) //Va vers le high
								Move(Vector3.up * vitesse.x / 2 * Time.timeScale);
							else if (cameraX > 70 && cameraX < 100) //Haut derrière
								Move(Vector3.down * vitesse.x / 2 * Time.timeScale);
							else
								Move(Vector3.forward * vitesse.x * Time.timeScale);
						}
						else
						{
							direction += Vector3.forward * vitesseTemp.x * Time.timeScale;
							Axe1 = Vector3.forward * vitesseTemp.x * Time.timeScale;
						}
					}
					else if (keyDownTest)
					{
						if (onLadder)
						{
							float cameraX = cameraTrans.localEulerAngles.x;

							if (cameraX >= 270) //Va vers le low
								Move(Vector3.down * vitesse.x / 2 * Time.timeScale);
							else if (cameraX > 70 && cameraX < 100) //Haut derrière
								Move(Vector3.up * vitesse.x / 2 * Time.timeScale);
							else
								Move(Vector3.back * vitesseTemp.y * Time.timeScale);
						}
						else if (cameraDezoom != 0)
						{
							direction += Vector3.forward * vitesse.x * Time.timeScale;
							Axe1 = Vector3.forward * vitesse.x * Time.timeScale;
							directionInverse = true;
						}
						else
						{
							direction += Vector3.back * vitesseTemp.y * Time.timeScale;
							Axe1 = Vector3.back * vitesseTemp.y * Time.timeScale;
						}
					}

					if (keyLeftTest)
					{
						// Holding Down in third person mirrors left and right, because Move turns
						// the body around to face the camera.
						if (keyDownTest && cameraDezoom != 0)
						{
							direction += Vector3.right * vitesseTemp.z * Time.timeScale;
							Axe2 = Vector3.right * vitesseTemp.z * Time.timeScale;
							directionInverse = true;
						}
						else
						{
							direction += Vector3.left * vitesseTemp.z * Time.timeScale;
							Axe2 = Vector3.left * vitesseTemp.z * Time.timeScale;
						}
					}
					else if (keyRightTest)
					{
						if (keyDownTest && cameraDezoom != 0)
						{
							directionInverse = true;
							direction += Vector3.left * vitesseTemp.z * Time.timeScale;
							Axe2 = Vector3.left * vitesseTemp.z * Time.timeScale;
						}
						else
						{
							direction += Vector3.right * vitesseTemp.z * Time.timeScale;
							Axe2 = Vector3.right * vitesseTemp.z * Time.timeScale;
						}
					}
				}

				// Releasing every key on the ground restores the slowdown to at least 2.5, so the
				// next walk ramps up again.
				if (!keyPressed && isGrounded)
					ResetSpeedDivision();

				if (keyPressed)
				{
					// Forward/back and sideways go through separate Move calls with their own wall
					// probes. Only the parts that actually moved are kept as momentum.
					bool test1 = Move(Axe1, directionInverse, false);
					bool test2 = Move(Axe2, directionInverse, true);
					momentum = Vector3.zero;

					if (test1)
						momentum += Axe1;

					if (test2)
						momentum += Axe2;

					momentumReversed = directionInverse;
					canBreath = false;
				}
			}
		}
	}

	/// <summary>
	/// Raises speedDivision to 2.5 but never lowers it, so a larger value set by
	/// SetSpeedDivisionMulti survives.
	/// </summary>
	public void ResetSpeedDivision()
	{
		float speedDivInit = 2.5f;

		if (speedDivision < speedDivInit)
			speedDivision = speedDivInit;
	}

	/// <summary>
	/// Example: mul 4 when speedDivision is below 2.5 gives 10, so vitesseDiv is 0.2 and every
	/// component drops to 0 or the y floor until the value decays.
	/// </summary>
	public void SetSpeedDivisionMulti(float mul)
	{
		ResetSpeedDivision();
		speedDivision *= mul;
	}

	public void Update()
	{
		if (StaticVariables.isInLoadingScreen)
			return;

		// Menu runs before the active check, so Escape still works during the death animation.
		Menu();

		if (!active)
			return;

		if (headbobForce > 0 && shakingCameraForce <= 0)
		{
			if (momentum != Vector3.zero && !StaticVariables.generiqueFin)
			{
				float hbRange = 0f;
				float hbSpeed = 0f;

				hbRange = 0.025f * headbobForce;
				hbSpeed = 0.1f;

				// Sine bob with a period of 2π·0.1 seconds and an amplitude of 0.025·headbobForce.
				// Only the Y of the camera's local position changes.
				var phase = Time.timeSinceLevelLoad / hbSpeed;
				var bobOffset = hbRange * Mathf.Sin(phase);

				var vect = cameraTrans.localPosition;

				vect.y = (cameraBasePos + (Vector3.up * bobOffset)).y;
				cameraTrans.localPosition = vect;

				// A footstep is requested while the bobbing camera is below a fixed local height.
				// The threshold is 0.7703 for force 2 and 0.7953 for force 1. Footstep's own
				// cooldown limits how often a step sound plays.
				if (headbobForce == 2 && cameraTrans.localPosition.y < 0.7703f || headbobForce == 1 && cameraTrans.localPosition.y < 0.7953f)
					Footstep();
			}
			else if (canBreath)
			{
				// Idle breathing is a slower, fixed 0.01 bob with a period of 2π·0.5 seconds.
				float hbRange = 0f;
				float hbSpeed = 0f;
				hbRange = 0.01f;
				hbSpeed = 0.5f;
				var phase = Time.timeSinceLevelLoad / hbSpeed;
				var bobOffset = hbRange * Mathf.Sin(phase);

				var vect = cameraTrans.localPosition;

				vect.y = (cameraBasePos + (Vector3.up * bobOffset)).y;
				cameraTrans.localPosition = vect;
			}
			else
			{
				// After walking, the camera eases 5% per frame back to its base height. Breathing
				// resumes only once it is within 0.01, which avoids a jump into the sine curve.
				var vect = cameraTrans.localPosition;

				vect.y = Vector3.Lerp(cameraTrans.localPosition, cameraBasePos, 0.05f).y;
				cameraTrans.localPosition = vect;

				if (Vector3.Distance(cameraTrans.localPosition, cameraBasePos) <= 0.01f)
					canBreath = true;
			}
		}

		if (StaticVariables.generiqueFin)
			return;

		// Editor-only shortcuts: F1 toggles pause, F3 the screenshot mode, F5 and F9 save and load
		// through SaveLoad, and F10 starts a test shake.
		if (isEditor)
		{
			if (Input.GetKeyDown(KeyCode.F1))
			{
				if (Time.timeScale == 0)
					Time.timeScale = 1;
				else
					Time.timeScale = 0;
			}
			else if (Input.GetKeyDown(KeyCode.F3))
				ModeScreenshot(!modeScreenshot);
			else if (Input.GetKeyDown(KeyCode.F5))
				((SaveLoad)GetComponent(typeof(SaveLoad))).SaveLevel();
			else if (Input.GetKeyDown(KeyCode.F9))
				((SaveLoad)GetComponent(typeof(SaveLoad))).LoadLevel();
			else if (Input.GetKeyDown(KeyCode.F10))
				ShakeScreen(1, 5);
		}

		if (Cursor.lockState == CursorLockMode.Locked)
			MouseLook();

		if (modeScreenshot)
		{
			if (Input.GetKey(KeyCode.LeftControl))
			{
				var vect = transform.position;

				vect.y -= 0.05f;
				transform.position = vect;
			}
			else if (Input.GetKey(KeyCode.Space))
			{
				var vect = transform.position;

				vect.y += 0.05f;
				transform.position = vect;
			}
		}
		else if (swimming || underWater)
		{
			if (Input.GetKey(KeyCode.LeftControl))
				Move(Vector3.down * 0.05f * Time.timeScale);
			else if (underWater && cInput.GetKey("Jump"))
				Move(Vector3.up * 0.05f * Time.timeScale);
		}

		if (cameraDezoom != 0)
			CheckCamera();

		if (shakingCameraForce > 0)
		{
			// Shake replaces the whole local position with a random offset around cameraBasePos
			// each frame, so it overrides the bob above.
			cameraTrans.localPosition = new Vector3(cameraBasePos.x + UnityEngine.Random.Range(-shakingCameraForce, shakingCameraForce), cameraBasePos.y + UnityEngine.Random.Range(-shakingCameraForce, shakingCameraForce), cameraBasePos.z + UnityEngine.Random.Range(-shakingCameraForce, shakingCameraForce));

			if (Timers.Cooldown("CameraShake", shakingCameraTimer))
				ShakeScreen(0, 0);
		}

		IsGrounded(false, false);

		// derniereHauteur follows the body while it is supported, and it stops following at the
		// first airborne frame, which marks where a fall starts.
		if (isGrounded || onLadder || swimming || underWater || modeScreenshot) //Réinit de la hauteur pour la gestion des dégâts de chute
			ReinitHauteurChute();

		if (!stunned && cInput.GetKeyDown("Jump"))
		{
			if (!onLadder)
				Jump();
			else
				LeapForward();
		}

		if (Timers.Cooldown("Move", 0.2f))
			animatorManager.SetBool("isWalking", false);

		// A vertical velocity below -10 counts as falling even if the probes just reported ground.
		if (rigidB)
			if (rigidB.velocity.y < -10)
				isGrounded = false;

		CameraControl();

		if (cameraDezoom != 0)
			momentum = Vector3.zero;

		// Example: a momentum of 0.065 forward lerps 40% toward zero each frame, giving 0.039,
		// then 0.0234. Each value is applied through Move, so walls still stop it.
		if (momentum != Vector3.zero && (!cInput.GetKey("Up") && !cInput.GetKey("Down") && !cInput.GetKey("Left") && !cInput.GetKey("Right")))
		{
			momentum = Vector3.Lerp(momentum, Vector3.zero, 0.4f);
			Move(momentum, momentumReversed, false);
		}
	}

	/// <summary>
	/// A force of 0 or less stops the shake and puts the camera back. Otherwise the amplitude is
	/// force / 20, so 1 gives ±0.05 on each axis, and the effect lasts until the CameraShake
	/// cooldown of duration reports true.
	/// </summary>
	public void ShakeScreen(float force, float duration)
	{
		if (force > 0)
		{
			shakingCameraForce = force / 20;
			shakingCameraTimer = duration;
			Timers.Reset("CameraShake");
		}
		else
		{
			shakingCameraForce = 0;
			shakingCameraTimer = 0;
			cameraTrans.localPosition = cameraBasePos;
		}
	}

	public void RefreshPlayerPrefs()
	{
		// Camera mode defaults to fixed (1), the FPS walk animation to off (0), head bob to 1,
		// mouse inversion to 1 and FOV to 80. Both mouse sensitivities default to 5.2.
		if (PlayerPrefs.GetInt("CameraADFixe", 1) == 1)
			SwitchCameraAlwaysDrawnMode(true);
		else
			SwitchCameraAlwaysDrawnMode(false);

		if (PlayerPrefs.GetInt("WalkAnimationFPS", 0) == 1)
			walkAnimationFPS = true;
		else
			walkAnimationFPS = false;

		headbobForce = PlayerPrefs.GetInt("HeadBobbing", 1);
		mouseInversion = PlayerPrefs.GetInt("MouseInversion", 1);
		int fovProg = PlayerPrefs.GetInt("FOV", 80);
		((Camera)cameraTrans.GetComponent(typeof(Camera))).fieldOfView = fovProg;
		cameras[2].fieldOfView = fovProg;
		mouseSensitivityX = PlayerPrefs.GetFloat("MouseSensitivityX", 5.2f);
		mouseSensitivityY = PlayerPrefs.GetFloat("MouseSensitivityY", 5.2f);
	}

	public void SetAsFalling(bool state)
	{
		if (state)
		{
			if (swimming || onLadder || crouched)
			{
			}
		}
	}

	public void NoClip()
	{
		ModeScreenshot(!modeScreenshot);
	}

	/// <summary>
	/// Does nothing outside the editor. Entering disables stats, inventory and the look-at
	/// component, hides the arms and makes the collider a trigger, so Move's wall probes are
	/// skipped and Update moves the body vertically with LeftControl and Space.
	/// </summary>
	public void ModeScreenshot(bool state)
	{
		if (!isEditor)
			return;

		sStats.enabled = !state;
		Inventaire.enabled = !state;
		sLookAtMiddle.enabled = !state;
		transform.Find("BrasDroit").gameObject.SetActive(!state);
		transform.Find("BrasGauche").gameObject.SetActive(!state);
		rigidB.velocity = Vector3.zero;
		rigidB.useGravity = !state;
		((CapsuleCollider)GetComponent(typeof(CapsuleCollider))).isTrigger = state;
		modeScreenshot = state;

		if (state)
			vitesse *= 5;
		else
			vitesse /= 5;
	}

	public void DisableCamAlwaysDrawn()
	{
		((Camera)cameraAlwaysDrawn.GetComponent(typeof(Camera))).enabled = false;
	}

	public void MouseLook()
	{
		if (Time.timeScale == 0 || inDialogue)
			return;

		// mouseInversion multiplies the vertical axis, so a stored value of -1 flips pitch.
		float YRot = mouseSensitivityX * Input.GetAxis("Mouse X");
		float XRot = mouseSensitivityY * Input.GetAxis("Mouse Y") * mouseInversion;

		if (cameraDezoom == 0)
		{
			transform.Rotate(0, YRot, 0);
		}
		else
		{
			// In third person the body keeps its yaw and the mouse orbits cameraThird instead.
			if (seated != -1)
			{
				var vect = transform.eulerAngles;

				vect.y = seated;
				transform.eulerAngles = vect;
			}

			if (YRot > 0)
			{
				var vect = cameraThird.localEulerAngles;

				vect.y += YRot;
				cameraThird.localEulerAngles = vect;
			}
			else if (YRot < 0)
			{
				var vect = cameraThird.localEulerAngles;

				vect.y += YRot;
				cameraThird.localEulerAngles = vect;
			}

			if (XRot > 0)
			{
				var vect = cameraThird.localEulerAngles;

				vect.x -= XRot;
				cameraThird.localEulerAngles = vect;
			}
			else
			{
				var vect = cameraThird.localEulerAngles;

				vect.x -= XRot;
				cameraThird.localEulerAngles = vect;
			}

			if (YRot != 0 || XRot != 0)
				idleSince = Time.timeSinceLevelLoad;
			else
			{
				float idleTime = Time.timeSinceLevelLoad - idleSince;

				// After 8 seconds without mouse or movement input, the third-person camera slowly
				// circles the player at 0.5 degrees per frame.
				if (idleTime >= 8)
				{
					var vect = cameraThird.localEulerAngles;

					vect.y += 0.5f;
					cameraThird.localEulerAngles = vect;
				}
			}
		}

		// The pitch is read before rotating, and Unity reports a pitch past vertical as x below 90
		// with y near 180. Pitching down is allowed only while y is below 170, and an overshoot is
		// pinned back to x = 90.
		Vector3 euler = cameraTrans.localEulerAngles;

		if (XRot < 0)
		{
			if (euler.x < 90 || euler.x >= 270)
				cameraTrans.Rotate(-XRot, 0, 0);
		}
		else
		{
			if (euler.y < 170)
				cameraTrans.Rotate(-XRot, 0, 0);
		}

		if (euler.x < 90 && euler.y >= 170)
		{
			var vect = cameraTrans.localEulerAngles;

			vect.x = 90;
			cameraTrans.localEulerAngles = vect;
		}
	}

	public void CameraControl()
	{
		// Shift with Next item zooms in one step and returns to first person when the step reaches
		// 0. Shift with Previous item switches to third person at step 0 and zooms out up to step
		// 5.
		if (cInput.GetKeyDown("Next item") && Input.GetKey(KeyCode.LeftShift))
		{
			if (cameraDezoom > 0)
			{
				cameraDezoom--;
				idleSince = Time.timeSinceLevelLoad;

				if (cameraDezoom == 0)
					ChangeView("FPS");

				// The 0.8 move is undone even on the step that returns to FPS, keeping the camera
				// child's offset in line with cameraDezoom.
				var vect = cameraThird.GetChild(0).localPosition;

				vect.z += 0.8f;
				cameraThird.GetChild(0).localPosition = vect;
			}
		}
		else if (cInput.GetKeyDown("Previous item") && Input.GetKey(KeyCode.LeftShift))
		{
			if (cameraDezoom == 0)
				ChangeView("TPS");

			if (cameraDezoom < 5)
			{
				var vect = cameraThird.GetChild(0).localPosition;

				vect.z -= 0.8f;
				cameraThird.GetChild(0).localPosition = vect;

				idleSince = Time.timeSinceLevelLoad;
				cameraDezoom++;
				sLookAtMiddle.thirdPerson = true;
			}
		}
	}

	/// <summary>
	/// Only "TPS" and "FPS" are accepted. Any other string prints a message and changes nothing.
	/// Both views clear the look-at third-person flag and any wall pull-in held in tempZoom.
	/// </summary>
	public void ChangeView(string view)
	{
		if (view == "TPS")
		{
			cameraTrans.gameObject.SetActive(false);
			cameras[1].enabled = false;
			cameraThird.gameObject.SetActive(true);
			cameraThirdFaceCamera = false;
			sLookAtMiddle.thirdPerson = false;
			ReinitCheckCamera();
		}
		else if (view == "FPS")
		{
			// FPS resets the zoom level directly, so code that calls ChangeView("FPS") from
			// outside (such as DeathAnimation) leaves the camera child's z offset wherever zoom
			// steps last moved it.
			cameraDezoom = 0;
			cameraTrans.gameObject.SetActive(true);
			cameraThird.gameObject.SetActive(false);
			cameraThirdFaceCamera = false;
			sLookAtMiddle.thirdPerson = false;
			cameras[1].enabled = true;
			ReinitCheckCamera();
		}
		else
			print("La vue " + view + " n'existe pas.");
	}

	public void ReinitCheckCamera()
	{
		if (tempZoom > 0)
		{
			var vect = cameraThird.GetChild(0).localPosition;

			vect.z -= tempZoom;
			cameraThird.GetChild(0).localPosition = vect;

			tempZoom = 0;
		}
	}

	/// <summary>
	/// Runs each frame in third person. While the camera is further back than -0.6 and a line from
	/// the body to it hits an obstacle, the camera moves 0.05 closer per frame and tempZoom records
	/// the amount.
	/// </summary>
	public void CheckCamera()
	{
		float zoom = 0.01f;
		float tZoom = 0.05f;
		RaycastHit hitt = new RaycastHit();
		Transform third = cameraThird.GetChild(0);
		// Layer mask that leaves out the listed layers, including layer 2, Unity's Ignore Raycast
		// layer. Trigger colliders are also ignored by the Linecasts.
		int mask = ~(1 << 2 | 1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 12 | 1 << 14 | 1 << 19 | 1 << 21);
		Vector3 probePoint = Vector3.zero;

		// Finds the world point 0.02 behind the current camera position, then puts the camera
		// back. The else branch below returns 0.01 per frame only when that probe point is clear,
		// which keeps the camera from jittering at a wall edge.
		if (tempZoom > 0)
		{
			var vect = third.localPosition;

			vect.z -= zoom * 2;
			third.localPosition = vect;

			probePoint = third.position;

			vect = third.localPosition;

			vect.z += zoom * 2;
			third.localPosition = vect;
		}

		if (third.localPosition.z < -0.6f && Physics.Linecast(transform.position, third.position, out hitt, mask, QueryTriggerInteraction.Ignore))
		{
			var vect = third.localPosition;

			vect.z += tZoom;
			third.localPosition = vect;

			tempZoom = tempZoom + tZoom;
		}
		else if (tempZoom > 0 && !Physics.Linecast(transform.position, probePoint, out hitt, mask, QueryTriggerInteraction.Ignore))
		{
			var vect = third.localPosition;

			vect.z -= zoom;
			third.localPosition = vect;
			tempZoom = tempZoom - zoom;
		}
	}

	public void OnLevelWasLoaded(int level)
	{
		// Re-registers the player and clears ladder, water, gliding and ground state, plus the
		// view pitch, so nothing carries over into the new level.
		StaticVariables.AddCreature(transform);
		ReinitHauteurChute();

		for (int i = 0; i < cameras.Length; i++)
			cameras[i].enabled = true;

		ResetView();
		ExitLadder();
		isGliding = false;
		isGrounded = false;
		swimming = false;
		UnderWater(0, Color.blue);
	}

	/// <summary>
	/// Fixed mode parents the overlay camera to the head and zeroes its local rotation, but only
	/// when the parent changes. The other mode parents it to the first-person camera and keeps its
	/// rotation.
	/// </summary>
	public void SwitchCameraAlwaysDrawnMode(bool fixe)
	{
		if (fixe)
		{
			if (cameraAlwaysDrawn.parent != teteTrans)
			{
				cameraAlwaysDrawn.parent = teteTrans;
				cameraAlwaysDrawn.localEulerAngles = Vector3.zero;
			}
		}
		else if (!fixe)
			cameraAlwaysDrawn.parent = cameraTrans;
	}

	public void ResetView()
	{
		var vect = cameras[0].transform.localEulerAngles;

		vect.x = 0;
		cameras[0].transform.localEulerAngles = vect;
	}

	public void DebugDisplay()
	{
		GUI.skin.label.fontSize = 15;
		GUI.Label(new Rect(150, 20, 150, 50), "isGrounded: " + isGrounded);
		GUI.Label(new Rect(150, 70, 150, 50), "isGliding: " + isGliding);
		GUI.Label(new Rect(150, 120, 150, 50), "onLadder: " + onLadder);
		GUI.Label(new Rect(150, 180, 150, 50), "Swimming: " + swimming);
		GUI.Label(new Rect(150, 230, 150, 50), "Under water: " + underWater);
	}

	public void Dodge()
	{
		if (stunned)
			return;

		sAudioPlayer.PlaySound("Dodge");
		// The up and backward pushes are relative to the body, so the dodge always goes behind the
		// player.
		rigidB.AddRelativeForce(Vector3.up * 5000);
		rigidB.AddRelativeForce(Vector3.forward * -5000);
		isGrounded = false;
		isGliding = false;
		Timers.Reset("CanBeGrounded");
	}

	public void Jump()
	{
		// Jump stands the player up from a seat first, even if it then returns early.
		Siege seatt = seatedOn;

		if (seatt)
			seatt.Sit(transform, Vector3.zero, false);

		if (underWater || modeScreenshot || Time.timeScale == 0 || inDialogue)
			return;

		if (crouched)
			Crouch(false);

		if (!underWater)
		{
			// Forces a ground probe that ignores the CanBeGrounded cooldown, so a jump right after
			// landing is not refused.
			IsGrounded(true, true);

			if (isGrounded || isGliding || onLadder)
			{
				// A VelocityChange of 5.5 minus the current vertical speed sets the upward speed
				// to exactly 5.5, whether the body was rising or falling.
				rigidB.AddForce(new Vector3(0, 5.5f, 0) - new Vector3(0, rigidB.velocity.y, 0), ForceMode.VelocityChange);
				sAudioPlayer.PlaySound("Dodge");
			}

			isGrounded = false;
			isGliding = false;
			// Restarting CanBeGrounded makes unforced IsGrounded calls skip probing for 0.6 s, so
			// the floor under the player does not re-ground the body at take-off.
			Timers.Reset("CanBeGrounded");
		}
		else
		{
			isGrounded = false;
			isGliding = false;
		}
	}

	public void LeapForward()
	{
		// Ladder jump sets the vertical speed to exactly 3 and pushes the body forward along its
		// own facing to leave the ladder.
		rigidB.AddForce(new Vector3(0, 3, 0) - new Vector3(0, rigidB.velocity.y, 0), ForceMode.VelocityChange);
		rigidB.AddRelativeForce(Vector3.forward * 9000);
		isGrounded = false;
		isGliding = false;
		Timers.Reset("CanBeGrounded");
	}

	public void Crouch(bool state)
	{
		if (seated != -1)
			return;

		// The crouched guard makes repeated calls harmless: the collider shrinks by 0.2 and
		// recentres by 0.1, and both legs move up 1 world unit only once. Standing reverses
		// exactly those amounts.
		if (state == true && crouched == false)
		{
			SetAsFalling(false);
			cCollider.height = cCollider.height - 0.2f;

			var vect = cCollider.center;

			vect.y += 0.1f;
			cCollider.center = vect;

			for (int i = 0; i < jambes.Length; i++)
			{
				vect = jambes[i].position;

				vect.y += 1;
				jambes[i].position = vect;
			}
		}
		else if (crouched == true)
		{
			cCollider.height = cCollider.height + 0.2f;

			var vect = cCollider.center;

			vect.y -= 0.1f;
			cCollider.center = vect;

			for (int i = 0; i < jambes.Length; i++)
			{
				vect = jambes[i].position;

				vect.y -= 1;
				jambes[i].position = vect;
			}
		}

		crouched = state;
	}

	/// <summary>
	/// Both forces are scaled by 100 and applied relative to the body, so backForce pushes away
	/// from the direction the player faces.
	/// </summary>
	public void SetBack(float upForce, float backForce)
	{
		rigidB.AddRelativeForce(Vector3.up * (upForce * 100));
		rigidB.AddRelativeForce(Vector3.forward * -backForce * 100);
		Timers.Reset("CanBeGrounded");
		isGrounded = false;
	}

	public void IsGrounded(bool complete, bool force)
	{
		bool wasGrounded = isGrounded;
		// The parameter is overwritten, so every call probes all five points.
		complete = true;

		// An unforced call on an airborne body waits until the CanBeGrounded cooldown has passed.
		if (!force && !isGrounded && !Timers.Cooldown("CanBeGrounded", 0.6f))
			return;

		isGrounded = false;
		RaycastHit[] hits = null;
		Vector3 down = transform.TransformDirection(Vector3.down);
		int mask = ~(1 << 2 | 1 << 8);
		Vector3[] points = new Vector3[5];
		float ecart = 0.3f;

		// Five 0.15-long downward rays start 0.1 above the pivot: one at the centre and four at
		// ±0.3 on x and z. The first solid, non-trigger hit decides the result.
		points[0] = new Vector3(0, 0.1f, 0);
		points[1] = new Vector3(ecart, 0.1f, ecart);
		points[2] = new Vector3(ecart, 0.1f, -ecart);
		points[3] = new Vector3(-ecart, 0.1f, ecart);
		points[4] = new Vector3(-ecart, 0.1f, -ecart);

		for (int i = 0; i < points.Length; i++)
		{
			if (!complete && i > 0)
				return;

			float rayLength = 0.15f;

			Debug.DrawRay(transform.position + points[i], down * rayLength, Color.yellow);

			hits = Physics.RaycastAll(transform.position + points[i], down, rayLength, mask);

			for (int j = 0; j < hits.Length; j++)
			{
				if (!hits[j].collider.isTrigger)
				{
					if (!wasGrounded)
					{
						// Example on normal ground: a drop of 6.5 gives (6.5 - 3.5) × 3 = 9
						// damage. A drop above 10 sets the multiplier to 999, so 11 gives 7492. On
						// colliders named sable or Sable the limit is 4, the multiplier is 2 and
						// the 999 cutoff is 15, so a drop of 7 gives 6.
						float differenceHauteur = derniereHauteur - transform.position.y;
						float dLim = 3.5f;
						float dDiv = 3;

						if (hits[j].collider.name.Contains("sable") || hits[j].collider.name.Contains("Sable"))
						{
							dLim = 4;
							dDiv = dDiv / 3 * 2;

							if (differenceHauteur > 15)
								dDiv = 999;
						}
						else if (differenceHauteur > 10)
							dDiv = 999;

						int damages = (int)((differenceHauteur - dLim) * dDiv);

						// No damage while swimming, on BlocsPiege objects, or on anything with a
						// Rigidbody.
						if (damages > 0 && !swimming && !hits[j].transform.name.Contains("BlocsPiege") && !(Rigidbody)hits[j].transform.GetComponent(typeof(Rigidbody)))
						{
							sStats.TakeDamage(Mathf.RoundToInt(damages), String.Empty, "Crushed", null, Vector2.zero, Vector2.zero);
							ReinitHauteurChute();
						}
					}
					if (hits[j].transform.gameObject != sDragRigibody.draggedGo)
					{
						// Standing on a Creature does not count as ground. Instead the player is
						// pushed up and diagonally in a random direction to slide off.
						if (hits[j].transform.root.tag != "Creature")
						{
							isGrounded = true;

							if (!wasGrounded)
								sAudioPlayer.DetectFootstep();

							return;
						}

						Vector2 selDir = new Vector2(UnityEngine.Random.Range(0, 2), UnityEngine.Random.Range(0, 2));
						int dirX = 1;
						int dirY = 1;

						if (selDir.x == 0)
							dirX = -1;

						if (selDir.y == 0)
							dirY = -1;

						rigidB.AddForce(new Vector3(1000 * dirX, 1500, 1000 * dirY)); //permet de soulever les créatures sur nous
					}

					// Any solid hit ends the probing, including the dragged object, which leaves
					// isGrounded false.
					return;
				}
			}
		}
	}

	public void ReinitHauteurChute()
	{
		derniereHauteur = transform.position.y;
	}

	public void ExitLadder()
	{
		onLadder = false;
		rigidB.useGravity = true;
	}

	public void Footstep()
	{
		// The 0.4 s cooldown always allows a step. In first person with head bob on, 0.2 s is
		// enough.
		if (Timers.Cooldown("Footstep", 0.4f) || headbobForce > 0 && cameraDezoom == 0 && Timers.Cooldown("Footstep", 0.2f))
		{
			if (onLadder)
				sAudioPlayer.PlaySound("LadderStep");
			else if (swimming)
				sAudioPlayer.PlaySound("WaterSplash");
			else if (isGrounded)
				sAudioPlayer.DetectFootstep();

			Timers.Reset("Footstep");
		}
	}

	public void Menu()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Inventory.displayed)
				Inventaire.OpenClose(false);
			else
			{
				MainMenu cMain = (MainMenu)GameObject.Find("MainMenu").GetComponent(typeof(MainMenu));

				// In the editor Escape can only open the main menu. Elsewhere it toggles it.
				if (!isEditor || !cMain.displayed)
					cMain.DisplayMenuAnimation(!cMain.displayed);
			}
		}
	}

	public bool Move(Vector3 vecteur)
	{
		return Move(vecteur, false, false);
	}

	/// <summary>
	/// Returns true only when the body was translated. FixedUpdate relies on this to build momentum
	/// from the moves that really happened. Seated or stunned always returns false.
	/// </summary>
	public bool Move(Vector3 vecteur, bool cameraInverse, bool LR)
	{
		if (seated != -1 || stunned)
			return false;

		idleSince = Time.timeSinceLevelLoad;

		if (cameraDezoom != 0)
		{
			// In third person the camera's local yaw is moved into the body and then zeroed, so
			// the body turns to face the view without the camera turning in the world. The inverse
			// case faces the body 180° from the camera and leaves the camera looking back at it.
			if (!cameraInverse)
			{
				var bodyAngles = transform.localEulerAngles;

				bodyAngles.y += cameraThird.localEulerAngles.y;
				transform.localEulerAngles = bodyAngles;

				var cameraAngles = cameraThird.localEulerAngles;

				cameraAngles.y = 0;
				cameraThird.localEulerAngles = cameraAngles;
			}
			else
			{
				var bodyAngles = transform.localEulerAngles;

				bodyAngles.y = cameraThird.eulerAngles.y + 180;
				transform.localEulerAngles = bodyAngles;

				var cameraAngles = cameraThird.localEulerAngles;

				cameraAngles.y = 180;
				cameraThird.localEulerAngles = cameraAngles;
			}
		}

		Vector3 direction = transform.TransformDirection(vecteur);
		RaycastHit hit = new RaycastHit();
		int mask = ~(1 << 2 | 1 << 8 | 1 << 12);

		if (!modeScreenshot)
		{
			// Probes six heights from 0.3 to 1.05 above the pivot ((i + 2) × 0.15), each with side
			// offsets of -0.05, 0 and 0.05. Any solid hit without a Rigidbody within 0.4 cancels
			// the move.
			for (int i = 0; i < 6; i++)
			{
				for (int x = -1; x < 2; x++)
				{
					// The condition reduces to LR && x != 0, so sideways moves use only the centre
					// ray at each height.
					if (LR && (!LR || x != 0))
						continue;

					Vector3 debRay = transform.position;

					debRay.y = debRay.y + (i + 2) * 0.15f;

					direction = transform.TransformDirection(new Vector3(vecteur.x + 0.05f * x, vecteur.y, vecteur.z));

					Debug.DrawRay(debRay, direction * 6, Color.cyan);

					float maxHit = 0.4f;

					// The swim-down step of exactly 0.05 × timeScale looks further, to 0.6.
					if (vecteur == Vector3.down * 0.05f * Time.timeScale)
						maxHit = 0.6f;

					if (Physics.Raycast(debRay, direction * 6, out hit, maxHit, mask))
					{
						if (!hit.collider.isTrigger && !(Rigidbody)hit.rigidbody)
							return false;
					}
				}
			}
		}

		transform.Translate(vecteur);

		if (walkAnimationFPS || cameraDezoom != 0)
			animatorManager.SetBool("isWalking", true);

		// Restarts the Move timer, which Update uses to clear isWalking 0.2 s after the last move,
		// at most once every 0.15 s.
		if (Timers.Cooldown("Move", 0.15f))
			Timers.Reset("Move");

		// When the camera bob is off or the view is third person, the bob cannot trigger
		// footsteps, so Move does it instead.
		if (headbobForce == 0 || cameraDezoom != 0)
			Footstep();

		return true;
	}

	public void InWater(bool state)
	{
		swimming = state;
		SetAsFalling(false);

		if (state)
		{
			Crouch(false);
			// Swimming counts as grounded, so jumps, footsteps and the fall-height reset keep
			// working in water. Drag and gravity change with the state, and the equipment camera
			// is moved for the swimming pose.
			isGrounded = true;
			rigidB.drag = 10;
			rigidB.useGravity = false;
			cameraEquipement.localEulerAngles = new Vector3(29.94f, 180, 0);
			cameraEquipement.localPosition = new Vector3(-0.01f, 1.426f, 1.2f);
		}
		else
		{
			rigidB.drag = 0;
			rigidB.useGravity = true;
			cameraEquipement.localEulerAngles = new Vector3(9.7f, 180, 0);
			cameraEquipement.localPosition = new Vector3(-0.01f, 0.82f, 1.2f);
		}
	}

	public void UnderWater(int state, Color waterColor)
	{
		bool newValue;

		newValue = default(bool);

		// Any positive state means submerged. The early return below keeps skyboxBase from being
		// replaced by the underwater skybox on repeated calls.
		if (state > 0)
			newValue = true;

		if (underWater == newValue)
			return;

		SetAsFalling(false);
		underWater = newValue;

		if (newValue)
		{
			isGrounded = false;

			skyboxBase = RenderSettings.skybox;

			rigidB.drag = 10;
			rigidB.useGravity = false;

			if (skyboxBase)
				RenderSettings.skybox = skyboxUW;

			RenderSettings.fogColor = waterColor;
			// A negative fog start gives fog right at the camera, so the water becomes opaque
			// within 8 units.
			RenderSettings.fogStartDistance = -10;
			RenderSettings.fogEndDistance = 8;
			RenderSettings.fog = true;
		}
		else
		{
			rigidB.drag = 0;
			rigidB.useGravity = true;

			if (skyboxBase)
				RenderSettings.skybox = skyboxBase;

			RenderSettings.fog = false;
		}
	}

	public void DeathAnimation(bool state)
	{
		// Clearing active stops FixedUpdate and most of Update. The 0.3 camera drop and its
		// reversal must come in pairs, or the camera height drifts.
		active = !state;
		RuntimeServices.SetProperty(cameraTrans.GetComponent("Grayscale"), "enabled", state);
		RuntimeServices.SetProperty(cameraTrans.GetComponent("ScreenSpaceAmbientObscurance"), "enabled", state);

		if (state)
		{
			ChangeView("FPS");

			var vect = cameraTrans.position;

			vect.y -= 0.3f;
			cameraTrans.position = vect;
		}
		else
		{
			var vect = cameraTrans.position;

			vect.y += 0.3f;
			cameraTrans.position = vect;
		}

		animatorManager.EnableAnimator(state, "Tete");
	}

	/// <summary>
	/// Clears the walk animation flag so a disabled player does not stay in the walking state.
	/// </summary>
	public void OnDisable()
	{
		animatorManager.SetBool("isWalking", false);
	}
}
