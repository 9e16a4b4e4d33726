using UnityEngine;

/// <summary>
/// Camera Control
/// </summary>
public class Cam : MonoBehaviour {
	
	/// Used transform in config of this prefab. 
	public	Transform initial_point_cam;
	
	/// Used transform in config of this prefab. 
	public	Transform animation_point_cam;
	
	/// Used transform in config of this prefab. 
	public	Transform ball;
	
	/// Used transform in config of this prefab. 
	public	Transform racket_player;
	
	
	private bool showScoreBoard;
	
	
	/// <summary>
	/// This is the follow distance behind the racket on z; init raises it to 1.9 in the lite
	/// version.
	/// </summary>
	private float distance = 1.5f;
	private float speedRotation = 1.5f;

	
	private bool isFollowBall = false;
	private Transform xTransform;
	private Transform xTransformBall;
	private Transform xTransformRacket;
	private Vector3  old_point_cam;
	private Quaternion old_rotation_cam;
	private bool isAnimateCamera = false;
	

	private Racket racket;
	private bool slowMotion = false;
	private float timeScaleOriginal;
	
	
	/// Start is called just before any of the Update methods is called the first time.
	void Start () {
		racket = ((Player) racket_player.GetComponent("Player")).racket;
		
		
		xTransform = transform;
		xTransformBall = ball.transform;
		xTransformRacket = racket_player;
		
		old_point_cam    = xTransform.position;
		old_rotation_cam = xTransform.rotation;
		// The time scale is saved here so that ending slow motion always restores this value.
		timeScaleOriginal = Time.timeScale;
	}
	
	/// Init calles an  just before any of FixedUpdate
	public void init() {
		if (Global.isVersionLite) {  // distance camera 
			distance = 1.9f;
		}
		setIsFollowBall(false);
		// The camera returns to the pose it had at Start.
		xTransform.position = old_point_cam;       // <---- position original
		xTransform.rotation = old_rotation_cam;
	}
	
	/// Sets as the camera should follow the ball!
	public void setIsFollowBall(bool aIsFollowBall) {
		isFollowBall = aIsFollowBall;
	}
	
	
	/// Retorna se esta com o recurso de follow da bola ativo
	public bool getIsFollowBall() {
		return isFollowBall;
	}
	
	
	/// Funcao que controla a movimentacao da camera 
	/// Anima a entrada, o slow motion ou segue a raquete olhando para a bola.
	void LateUpdate() {
		// The intro move comes first, then slow motion, then following; only one of them runs per
		// frame.
		if (isAnimateCamera) {
			// Se movimenta para o ponto de inicio da animacao da bola
			xTransform.position = Vector3.Lerp(xTransform.position, initial_point_cam.position, Time.smoothDeltaTime);
			xTransform.rotation = Quaternion.Lerp(xTransform.rotation, initial_point_cam.rotation, Time.smoothDeltaTime * speedRotation);
			
			// This local variable hides the distance field; here it measures how far the camera is
			// from the intro target.
			float distance = Vector3.Distance(xTransform.position, initial_point_cam.position);
			// The intro ends once the camera is within 0.1 of its target.
			if (distance < 0.1f)  { 
				isAnimateCamera = false;
			}
		}
		else if (slowMotion) {
			// Se movimenta para o ponto de inicio da animacao da bola
			xTransform.position = Vector3.Lerp(xTransform.position, new Vector3(xTransformRacket.position.x, xTransform.position.y + 0.5f, xTransformBall.position.z + (distance + 3.0f)), Time.smoothDeltaTime);
			
			
			// Se estiver indo em direcao ao ponto que a camera observa (tomara!)
			if (xTransformBall.position.z < xTransform.position.z) {
				Quaternion rotation = Quaternion.LookRotation(xTransformBall.position - xTransform.position);
				
				// Yaw stays within 15 degrees and pitch within 3 degrees of the starting rotation.
				// Euler angles wrap at 360, so a start near 0 gives odd clamp ranges.
				float y = Mathf.Clamp(rotation.eulerAngles.y, old_rotation_cam.eulerAngles.y - 15, old_rotation_cam.eulerAngles.y + 15);
				float x = Mathf.Clamp(rotation.eulerAngles.x, old_rotation_cam.eulerAngles.x - 3, old_rotation_cam.eulerAngles.x + 3); 
				
				rotation = Quaternion.Lerp(xTransform.rotation, Quaternion.Euler(x, y, xTransform.rotation.eulerAngles.z), Time.smoothDeltaTime * speedRotation);
				// Rotation changes by at most 15 degrees per frame.
				xTransform.rotation = Quaternion.RotateTowards(xTransform.rotation, rotation, 15);
			}
		}
		else if (isFollowBall) {
			// Se movimenta para o ponto de inicio da animacao da bola
			xTransform.position = Vector3.Lerp(xTransform.position, new Vector3(xTransformRacket.position.x, initial_point_cam.position.y, xTransformRacket.position.z + distance), Time.smoothDeltaTime);
			
			
			// Se estiver indo em direcao ao ponto que a camera observa (tomara!)
			if (xTransformBall.position.z < xTransform.position.z) {
				Quaternion rotation = Quaternion.LookRotation(xTransformBall.position - xTransform.position);
				
				float y = Mathf.Clamp(rotation.eulerAngles.y, old_rotation_cam.eulerAngles.y - 15, old_rotation_cam.eulerAngles.y + 15);
				float x = Mathf.Clamp(rotation.eulerAngles.x, old_rotation_cam.eulerAngles.x - 3, old_rotation_cam.eulerAngles.x + 3); 
				
				rotation = Quaternion.Lerp(xTransform.rotation, Quaternion.Euler(x, y, xTransform.rotation.eulerAngles.z), Time.smoothDeltaTime * speedRotation);
				xTransform.rotation = Quaternion.RotateTowards(xTransform.rotation, rotation, 15);
			}
		}
	}
	
	
	/// Function that starts the camera animation 
	public void AnimateIN() {
		AnimateCameraIN();
	}
	
	/// Private function (call other) for animate camera.
	private void AnimateCameraIN() {
		xTransform.position = animation_point_cam.position;
		xTransform.rotation = animation_point_cam.rotation;
		isAnimateCamera = true;
	}
	
	
	/// Plays with some interesting effects for the camera
	public void SlowMotion() {
		setSlowMotion(true);
		CancelInvoke("offSlowMotion");
		Invoke("offSlowMotion", 1f);
	}
	
	
	
	
	
	public void offSlowMotion() {
		setSlowMotion(false);
	}
	
	private void setSlowMotion(bool aValue)  {
		if (aValue && slowMotion == false) {
			slowMotion = true;
			// The scale goes up to 1.45 times the original, so this phase runs faster than normal
			// time.
			Time.timeScale = timeScaleOriginal * 1.45f;
		}
		else if(aValue == false && slowMotion) {
			slowMotion = false;
			Time.timeScale = timeScaleOriginal;
		}
	}

	
	public void pass2SlowMotion() {
		// This only works during slow motion: it shows the table effect, drops time to 0.4 times
		// the original, and ends slow motion after 0.2 s of scaled time.
		if (slowMotion) {
			ball.SendMessage("ballHitTable");
			Invoke("offSlowMotion", 0.2f);
			Time.timeScale = timeScaleOriginal * 0.4f;
		}
	}
	
	
	private void effectSlowMotion() {		
	}
}
