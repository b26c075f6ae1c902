using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;
    public Image test;

	/// <summary>
	/// Both cubes move by (-2,2,0) from where they start over one second and yoyo forever. B does
	/// the same through the generic getter and setter tween.
	/// </summary>
	void Start () {
		// Initialize DOTween: no recycling of tweens, safe mode on, log errors only
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        //A
        cubeA.DOMove(new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

        //B
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
        .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    private void myFunction(GameObject g)
    {

        
    }
}
