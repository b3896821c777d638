/*
 * Demonstrates DOTween sequencing: the object moves to x 100 and then to x -100 twice, and the
 * first sequence's completion callback plays a second sequence moving it to y 100.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public class SampleTweenSequence : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMoveX(100, 1));
        mySequence.Append(transform.DOMoveX(-100, 2));
        // Each loop takes 1 + 2 = 3 seconds, so two loops give six seconds before OnComplete
        // fires.
        mySequence.SetLoops(2);

        Sequence mySequence3 = DOTween.Sequence();
        mySequence3.Append(transform.DOMoveY(100, 1));

        mySequence.OnComplete(() =>
        {

            mySequence3.Play();

        });

        mySequence.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
