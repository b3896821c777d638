/*
 * Sets up DOTween, then moves two cubes by (-2, 2, 0) and back again forever, each trip taking one
 * second.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class Basics : MonoBehaviour {
    public Transform cubeA, cubeB;

	void Start () {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        //Both tweeners are equivalent
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // The getter and setter let DOTween drive cubeB.position, and SetRelative makes the end
        // value an offset.
        DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2,2,0), 1)
            .SetRelative().SetLoops(-1,LoopType.Yoyo);

	}
}
