using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {


    public Transform target;

    // Use this for initialization
    void Start () {
        Sequence mySequence = DOTween.Sequence();

        //Having join gets the motion x, y and rotation at the time step to be linear. 
        //Insert puts the animation over another one during the specified time
        //Insert fixes the animation cutting in to another one because it takes time to switch between two animations. 

        mySequence.Append( target.DOMoveY( 2, 1 ) );
        mySequence.Join( target.DORotate( new Vector3( 0, 135, 0 ), 1) );
        mySequence.Append( target.DOScaleY( 0.2f, 1 ) );
        // At this point Duration() is 2, from the two one-second appends, so the X move spans the
        // whole sequence from time 0.
        mySequence.Insert( 0, target.DOMoveX( 4, mySequence.Duration() ).SetRelative() );
        // Four Yoyo loops play forward, back, forward, back.
        mySequence.SetLoops( 4, LoopType.Yoyo );
	}
}
