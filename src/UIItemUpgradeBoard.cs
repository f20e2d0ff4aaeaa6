/*
 * Drives the upgrade popup in two stages. showProgress fills a gauge over one second and then
 * calls the caller's completion callback. showResult then switches to the result panel and draws
 * the item, its levels before and after, and an effect for the outcome. The cancel and OK
 * callbacks are kept in fields and run from the button handlers, so showProgress must run before
 * onClickCancel, and showResult before onClickOK. Tweens use this object or the sunshine object as
 * their id, which lets OnDisable and the cancel button kill them.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

public class UIItemUpgradeBoard : MonoBehaviour
{
    public tk2dSprite currentSprite;
    public tk2dSprite resultSprite;

    public UISpineAnimation currentSpine;

    public TMPro.TextMeshPro currentLevel;
    public TMPro.TextMeshPro resultLevel;

    public GameObject currentObj;
    public GameObject resultObj;
    public GameObject powderObj;
    public GameObject sunshineObj;

    public UIGauge progress;
    public GameObject resultParent;

    private System.Action deleClickOK;
    private System.Action deleClickCancel;

    public void showProgress(System.Action onComplete, System.Action onCancel)
    {
        progress.gameObject.SetActive(true);
        resultParent.gameObject.SetActive(false);

        // The gauge starts at 0.05, and the tween clamps every value to that floor, so the bar
        // never looks empty while the tween value is near 0.
        progress.set(0.05f, false);
        // The tween's id is this game object. Killing it by that id in onClickCancel or OnDisable
        // stops onComplete from ever being called.
        DOTween.To(
            (value) =>
            {
                progress.set(UnityEngine.Mathf.Max(0.05f, value), false);
            },
            0,
            1,
            1.0f).OnComplete(()=>
            {
                onComplete();
            }).SetId(this.gameObject);

        deleClickCancel = onCancel;
    }

    /// <summary>
    /// 강화 결과를 보여준다.
    /// </summary>
    /// <param name="code">강화했을때의 코드 업그레이드 시도전 코드</param>
    /// <param name="oldLevel">강화 시도전 레벨값</param>
    /// <param name="newLevel">강화 시도후 레벨값</param>
    /// <param name="result">강화 결과</param>
    /// <param name="onClickOK">결과창에서 확인클릭시 이벤트</param>
    public void showResult(Item.Code code, int oldLevel, int newLevel, Item.UpgradeResult result, System.Action onClickOK)
    {
        deleClickOK = onClickOK;

        progress.gameObject.SetActive(false);
        resultParent.gameObject.SetActive(true);
        sunshineObj.SetActive(false);

        // Set images avatar item
        if (code.GetData().Slot == Item.Slot.Pet)
        {
            currentSprite.gameObject.SetActive(false);
            currentSpine.gameObject.SetActive(true);

            // The pet skeleton is fetched by the code's enum name, the same lookup key that
            // UIItemSprite uses.
            currentSpine.set(ObjectPool.GetResource<SkeletonDataAsset>(code.ToString()));
        }
        else
        {
            currentSprite.gameObject.SetActive(true);
            currentSpine.gameObject.SetActive(false);

            currentSprite.SetSprite(code.ToString());
        }

        // upgrade set current item
        // show level
        if (2 <= oldLevel)
        {
            currentLevel.gameObject.SetActive(true);
            // The shown level is one below the stored value, and stored levels under 2 get no
            // label. For example, oldLevel 3 shows "+2", and oldLevel 1 hides the label.
            currentLevel.text = "+" + (oldLevel - 1);
        }
        else
        {
            currentLevel.gameObject.SetActive(false);
        }

        // upgrade reult item
        resultSprite.SetSprite(code.ToString());

        if (2 <= newLevel)
        {
            // Unlike the current level, the result label is not hidden; an empty string is written
            // instead.
            resultLevel.text = "+" + (newLevel - 1);
        }
        else
        {
            resultLevel.text = string.Empty;
        }

        if (result == Item.UpgradeResult.Stash)
        {
            // A stash result shows the powder object in place of the result item.
            resultObj.SetActive(false);
            powderObj.SetActive(true);
        }
        else if (result == Item.UpgradeResult.LevelDown)
        {
            // Level down and level keep both show the result item with no extra effect.
            resultObj.SetActive(true);
            powderObj.SetActive(false);
        }
        else if (result == Item.UpgradeResult.LevelKeep)
        {
            resultObj.SetActive(true);
            powderObj.SetActive(false);
        }
        else if (result == Item.UpgradeResult.LevelUp)
        {
            sunshineObj.SetActive(true);

            // A target z of -36000 with FastBeyond360 makes 100 full turns over 200 seconds, which
            // is half a turn per second. It loops forever until OnDisable kills it through the
            // sunshine object's id.
            var angles = sunshineObj.transform.localEulerAngles;
            angles.z = -36000;
            sunshineObj.transform.DORotate(angles, 200f, RotateMode.FastBeyond360).SetLoops(-1).SetId(sunshineObj);

            resultObj.SetActive(true);
            powderObj.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Tweens are killed without completing, so a board that gets hidden mid-progress never
        // fires onComplete, and the endless sunshine spin stops.
        DOTween.Kill(this.gameObject, false);
        DOTween.Kill(sunshineObj, false);
    }

    /// <summary>
    /// 결과창에서 확인 버튼 클릭 이벤트
    /// </summary>
    public void onClickOK(tk2dUIItem item)
    {
        // Deactivating first triggers OnDisable, which kills the running tweens before the OK
        // callback runs.
        this.gameObject.SetActive(false);

        deleClickOK();
    }

    public void onClickCancel(tk2dUIItem item)
    {
        // The progress tween is killed without completion so onComplete is skipped. The board
        // itself is left active for the cancel callback to handle.
        DOTween.Kill(this.gameObject, false);

        deleClickCancel();
    }
}
