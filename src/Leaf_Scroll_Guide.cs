/*
 * Shows a scroll hint: it watches a target's position every 0.1 s of unscaled time, and if the
 * target hasn't moved within about 5 s it shows an arrow and plays an animation. Any movement
 * marks the guide finished, so later Play calls only hide it.
 */
using System.Collections;
using UnityEngine;

public class Leaf_Scroll_Guide : MonoBehaviour
{
    public Transform    tnTarget;
    public GameObject   goArrow;
    public Animation    mAnimation;
    public bool         mGuideEnd = false;

    private void Awake()
    {
        gameObject.SetActive(false);
        goArrow.SetActive(false);
    }

    public void Play()
    {
        if(mGuideEnd == true)
        {
            Stop();
            return;
        }

        gameObject.SetActive(true);
        goArrow.SetActive(false);
        StartCoroutine(CheckRoutine());
    }

    IEnumerator CheckRoutine()
    {
	    // Exact position equality, so any movement at all ends the guide.
	    Vector3 _startPos = tnTarget.position;
	    float _processTime = 0;

	    while(true)
	    {
		    // Counts ticks rather than clock time, so about 50 ticks trigger the arrow.
		    _processTime += 0.1f;
		    yield return new WaitForSecondsRealtime(0.1f);

		    if(_startPos != tnTarget.position)
		    {
                mGuideEnd = true;
                Stop();
                yield break;
		    }
		
		    if(_processTime >= 5.0f)
		    {
			    break;
		    }
	    }

	    // from here, guide 
	    goArrow.SetActive(true);

        mAnimation.Play();

	    while(true)
	    {
		    yield return new WaitForSecondsRealtime(0.1f);

		    if(_startPos != tnTarget.position)
		    {
                mGuideEnd = true;
                Stop();
                yield break;
		    }
	    }
    }

    public void Stop()
    {
        // Deactivating the object also halts the running coroutine.
        gameObject.SetActive(false);
	}
}
