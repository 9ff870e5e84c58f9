/*
 * Helpers that map camera viewport corners and screen points to world space, size an orthographic
 * camera to a world width, and take an integer base-two exponent.
 */
using UnityEngine;

public class JalnovexUtil
{

    /// <summary>
    /// Returns the world bottom-left and top-right corners packed as (left, bottom, right, top).
    /// </summary>
    public Vector4 GetWorldConner(Camera referenceCamera){
        Vector3 bottomLeft, topRight;
        bottomLeft = referenceCamera.ViewportToWorldPoint(Vector3.zero);
        topRight = referenceCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0.0f));

        //world
        return new Vector4(bottomLeft.x, bottomLeft.y, topRight.x, topRight.y);
    }
    /// <summary>
    /// Returns the same corners ordered as (left, top, right, bottom).
    /// </summary>
    public Vector4 GetWorldConnerRect(Camera referenceCamera){
        Vector3 bottomLeft, topRight;
        bottomLeft = referenceCamera.ViewportToWorldPoint(Vector3.zero);
        topRight = referenceCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0.0f));

        //world
        return new Vector4(bottomLeft.x, topRight.y, topRight.x, bottomLeft.y);
    }


    /// <summary>
    /// Counts right shifts until n reaches 1, which gives floor(log2 n) for a positive n: 8 gives 3
    /// and 10 gives 3.
    /// </summary>
    public static int PowerOf2 (int n) {
        int pow = 0;

        while (true) {
            if (n == 1) {
                break;
            } else {
                n = n >> 1;
                pow++;
            }
        }
        return pow;
    }

    public static Vector3 ScreenPointToWorld(Camera refCamera, Vector2 mouseScreenPos, float targetHeight) 
    {
        var ray = refCamera.ScreenPointToRay(mouseScreenPos);
        // Ray parameter at which origin.y + t*direction.y equals targetHeight, so the returned
        // point lies on that horizontal plane.
        float distance = (targetHeight - ray.origin.y) / ray.direction.y;
        
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// Orthographic size is half the visible height, and the height is the width divided by aspect.
    /// Width 9 at aspect 0.5625 gives 8. Perspective cameras get -1.
    /// </summary>
    public static float GetOrthographicSize(Camera refCamera, float screenWorldWidth)
    {
        if (refCamera.orthographic == false)
            return -1;

        return screenWorldWidth / refCamera.aspect / 2f;
    }
    
}
