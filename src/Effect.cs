/*
 * Pooled particle effect: Awake caches the ParticleSystem, its original loop flag and the
 * Transform, then runs the same setup used on reuse, which restores looping, restarts the
 * auto-release polling and plays an optional sound. show restarts the particle at a position,
 * setFollow makes Update track another transform, and release hands the object back to ObjectPool
 * once the particle has finished.
 */
using UnityEngine;
using System.Collections;

public class Effect : MonoBehaviour, IPoolItem {
    public ParticleSystem particle;
    public string audioName;
    public bool resetOnPlay;
    protected Transform transform;
    protected Transform _follow;
    protected bool _followRotation;
    [HideInInspector]
    [SerializeField]
    public bool useSiblingIndex;
    bool originLoop;
	
	[HideInInspector]
	public bool IsAutoRelease = true;
	
	protected virtual void Awake() {
        if(particle == null) {
            particle = GetComponent<ParticleSystem>();
        }
        if(particle != null) {
			originLoop = particle.loop;
		}
        transform = GetComponent<Transform>();
		AwakePoolItem();
	}

    public virtual void AwakePoolItem() {
        if (particle != null) {
            particle.loop = originLoop;
        }
        if(IsAutoRelease) {
            // The coroutine is started by name so it can also be stopped by name here, which keeps
            // repeated reuse from running two pollers at once.
            StopCoroutine("coAutoRelease");
            StartCoroutine("coAutoRelease");
        }
        if(!string.IsNullOrEmpty(audioName)) {
            Audio.Play(audioName);
        }
    }

    public virtual void OnReleasePoolItem() {
        _follow = null;
        reset();
    }

    protected virtual void Start() {
    }

    protected virtual void Update() {
		if(_follow != null) {
			transform.position = _follow.position;
			if(_followRotation) {
				// Only the z rotation is copied; x and y stay at zero.
				transform.eulerAngles = new Vector3(0, 0, _follow.eulerAngles.z);
			}
		}
	}

    public void show() {
        show(transform.position);
    }

    public void show(Vector3 position) {
        transform.position = position;
        if (particle != null) {
            if (resetOnPlay) {
                reset();
            }
            // Stop, rewind and Clear come before Play so an effect that is still playing starts
            // again from an empty state.
            particle.Stop(true);
            particle.time = 0;
            particle.Clear(true);
            particle.Play(true);
		}
		onShow();
	}

	public void reset() {
        if (particle != null) {
            particle.Simulate(0, true, true);
        }
	}

	public Effect setParams(params object[] objects) {
        onParams(objects);
		return this;
	}

	protected virtual void onShow() {
	}

	protected virtual void onParams(params object[] objects) {
	}
	
	protected virtual IEnumerator coAutoRelease() {
        // Waits one second, then checks every 0.2 seconds until the particle has stopped while
        // emission is still enabled.
        yield return new WaitForSeconds(1f);
		while(true) {
			yield return new WaitForSeconds(0.2f);
			if(IsAutoRelease && particle != null && !particle.isPlaying && particle.enableEmission) {
				release();
				break;
			}
		}
	}
	
	protected void release() {
        ObjectPool.Release(gameObject);
	}

	public Effect setFollow(Transform t, bool followRotation = false) {
		_follow = t;
		_followRotation = followRotation;
		return this;
	}

    public void applySortingLayer(Transform t, string name, int index, bool useSibling) {
        if(t.renderer != null) {
            t.renderer.sortingLayerName = name;
            t.renderer.sortingOrder = index;
            // index is passed by value, so the increment reaches only this renderer's descendants:
            // starting at 0, a parent renderer gets 0, its children 1 and its grandchildren 2,
            // while siblings share the same value.
            if(useSibling) index++;
        }
        for(int i = 0; i < t.childCount; i++) {
            applySortingLayer(t.GetChild(i), name, index, useSibling);
        }
    }
}
