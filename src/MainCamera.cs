/*
 * Singleton controller for the main camera. Its first instance caches the Camera, all child
 * particle systems including inactive ones, and an optional gradient sky component with its color
 * keys. It sizes the orthographic view to a board width, recolors the sky's middle gradient key,
 * toggles the child particles, and follows a target with a smoothed coroutine. FollowStart and
 * FollowStop share the followTarget and bFollow state, and each stops every running coroutine, so
 * they also end any shake in progress.
 */
using System.Collections;
using System.Collections.Generic;
using Imphenzia;
using UnityEngine;

public class MainCamera : MonoSingletone<MainCamera>
{
    [ReadOnly(runtimeOnly:false)] public Camera cam;
    private ParticleSystem[] pss;
    private Transform followTarget;
    [ReadOnly(runtimeOnly:false)] public GradientSkyCamera gradientSkyCamera;
    private GradientColorKey[] colorKeys;
    bool bFollow = false;
    private float followDeltaY;

    protected override void Awake(){
        base.Awake();
        // A duplicate is already scheduled for destruction by the base Awake, so it skips caching.
        if (IsFirst == false) return;
        cam = GetComponent <Camera> ();
        pss = GetComponentsInChildren<ParticleSystem>(true);
        gradientSkyCamera = GetComponent <GradientSkyCamera> ();
        if (gradientSkyCamera != null){
            colorKeys = gradientSkyCamera.gradient.colorKeys;
        }
    }



    /// <summary>
    /// Fits boardWidth plus sideMargin across the screen width; e.g. 8 + 1 at aspect 0.5 gives size
    /// 9.
    /// </summary>
    public void AdjustOrthographicSize (float boardWidth, float sideMargin = 1f){
        cam.orthographicSize = JalnovexUtil.GetOrthographicSize(cam, boardWidth + sideMargin);
    }

    public void ChangeBgColor (Color midGradientKey) {
        if (gradientSkyCamera != null) {
            // Only key 1 changes, so the gradient needs at least two color keys; the other keys
            // keep the values cached in Awake, and the array is assigned back so the gradient
            // takes it.
            colorKeys[1].color = midGradientKey;
            gradientSkyCamera.gradient.colorKeys = colorKeys;  
        }
    }


    



    public void TurnOnSelfParticle () {
        // Effective localScale is orthographicSize / 10, e.g. size 20 gives 2, so the particles
        // grow with the view.
        float scale = 10f / cam.orthographicSize;
        for (int ii = 0; ii < pss.Length; ii++){
            pss[ii].gameObject.SetActive(true);
            pss[ii].transform.localScale = Vector3.one / scale;
            pss[ii].Play();
        }
    }
    

    public void TurnOffSelfParticle () {
        for (int ii = 0; ii < pss.Length; ii++){
            pss[ii].gameObject.SetActive(false);
        }
    }

    public void FollowStart (Transform followTarget, float distanceYDelta = 5f){
        if (followTarget == null) return;
        
        this.followTarget = followTarget;
        followDeltaY = distanceYDelta;
        
        // Cancels a running follow so two loops never fight over the position; any shake coroutine
        // stops too.
        StopAllCoroutines();            
        StartCoroutine(Follow());
    }

    /// <summary>
    /// Velocities start at zero on each start. Every frame x is damped toward the target and y
    /// toward the target plus followDeltaY with a 0.4 s smooth time, keeping z. The loop ends when
    /// bFollow clears or the target becomes null or destroyed.
    /// </summary>
    IEnumerator Follow(){
        float xVelocity = 0.0f;
        float yVelocity = 0.0f;
        TurnOnSelfParticle();
        bFollow = true;
        while (bFollow && this.followTarget != null){            
            // 카메라는 공의 움직임을 부드럽게 쫓아간다.
            float x = Mathf.SmoothDamp(transform.position.x, followTarget.position.x, ref xVelocity, 0.4f);
            float y = Mathf.SmoothDamp(transform.position.y, followTarget.position.y + followDeltaY, ref yVelocity, 0.4f);

            transform.position = new Vector3(x, y, transform.position.z);

            yield return null;
        }
    }

    /// <summary>
    /// Clearing bFollow also makes LateUpdate return early; the particles are left as they are.
    /// </summary>
    public void FollowStop(){
        bFollow = false;
        followTarget = null;
        StopAllCoroutines();
    }


    private void LateUpdate()
    {
        if (bFollow == false) return;
        if (this.followTarget == null)
            return;

        Vector3 newPosition = transform.position;
        
        newPosition = Vector3.Lerp(transform.position, newPosition, 0.125f);

        transform.position = newPosition;
        
    }

    public void ShakeCamera (float radius, float duration) {
        // Captures the current position as the restore point; this runs alongside other coroutines
        // and is stopped by FollowStart or FollowStop before it restores.
        StartCoroutine(ShakeCameraIenum(radius, duration, transform.position));
    }

    /// <summary>
    /// Radius shrinks by 20% each frame (1, 0.8, 0.64, ...) until the elapsed time reaches
    /// duration. Each frame puts the camera at a random point within radius of the world origin
    /// with the current z, then the captured position is restored.
    /// </summary>
    IEnumerator ShakeCameraIenum (float radius, float duration, Vector3 originalPos) {
        float passTime = 0f;
        while (passTime < duration) {
            var pos = UnityEngine.Random.insideUnitSphere * radius;
            pos.z = transform.position.z;
            transform.position = pos;

            passTime += Time.deltaTime;
            radius *= .8f;
            yield return null;
        }
        transform.position = originalPos;
    }
    /// <summary>
    /// Lerps toward a random point within amount of the world origin at z -10. Vector3.zero means
    /// no target yet, and a new point is picked once the camera is within 0.02 of the current one.
    /// The start position is restored after dur seconds.
    /// </summary>
    IEnumerator ShakeCam(float dur=0.15f, float amount=0.15f, float intensity=30f){
        float t = dur;
        Vector3 originalPos = transform.position;
        var targetPos = Vector3.zero;

        while (t > 0) {
            if (targetPos == Vector3.zero){
                targetPos = UnityEngine.Random.insideUnitCircle * amount;
                targetPos = new Vector3(targetPos.x, targetPos.y, -10);
            }
            transform.position = Vector3.Lerp (transform.position, targetPos, intensity*Time.deltaTime);
            if (Vector3.Distance(transform.position, targetPos) < .02f){
                targetPos = Vector3.zero;
            }

            t -= Time.deltaTime;
            yield return null;
        }
        transform.position = originalPos;
    }
}
