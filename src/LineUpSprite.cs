/*
 * Lays out groups of tk2d sprites in rows: each group starts at its origin point and moves by
 * movingDistance for each sprite. Sprites that are null, inactive or have their renderer off are
 * skipped, so the visible ones close up any gaps. Awake scales each group's step once by the app's
 * resolution scale, and SetAligned lays out every group again each time it is called.
 */
using System;
using UnityEngine;

/// <summary>
/// スプライトの配置を水平位置に整列させるスクリプト.
/// </summary>
public class LineUpSprite : MonoBehaviour
{
    /// <summary>
    /// スプライトクラスごとの配置情報クラス.
    /// </summary>
    [Serializable]
    private class LineUpSpriteData
    {
        [SerializeField]
        public tk2dSprite[] sprite;

        [SerializeField]
        public Transform originPoint;

        [SerializeField]
        public Vector3 movingDistance;
    }

	void Awake()
	{
        foreach (var data in lineUpSprite)
        {
            // Vector3.Scale multiplies component by component and changes the stored element in
            // place, since LineUpSpriteData is a class, so the scaled step is what later
            // SetAligned calls use.
            data.movingDistance.Scale(Singleton<AppInfo>.Instance.ResolutionScale);
        }
	}
    /// <summary>
    /// スプライトの配置を整える.
    /// </summary>
    public void SetAligned()
    {
        foreach (var data in lineUpSprite)
        {
            SetAligned(data);
        }
    }

    /// <summary>
    /// 特定のスプライトの配置を整える.
    /// </summary>
    private void SetAligned(LineUpSpriteData aligned_sprite)
    {
        // Only placed sprites are counted, so a skipped sprite leaves no gap. With a step of
        // (50,0,0) and the second of three sprites hidden, the other two land at origin x and
        // origin x+50.
        int arrange_num = 0;

        foreach (var sprite in aligned_sprite.sprite)
        {

            //指定したSpriteがnullだったらcontinue.
            if (!sprite)
            {
                continue;
            }

            // スプライトが非表示の時もcontinue.
            if (!sprite.gameObject.activeInHierarchy)
            {
                continue;
            }

            // スプライトが非表示の時もcontinue.
            if (!sprite.gameObject.GetComponent<Renderer>().enabled)
            {
                continue;
            }

            // X座標.
            Vector3 local_position;
            // An axis with a zero step keeps each sprite's own coordinate; only axes with a
            // nonzero step snap to the origin point.
            if (aligned_sprite.movingDistance.x == 0.0f)
            {
                local_position.x = sprite.transform.localPosition.x;
            }
            else 
            {
                local_position.x = aligned_sprite.originPoint.localPosition.x;
            }

            // Y座標.
            if (aligned_sprite.movingDistance.y == 0.0f)
            {
                local_position.y = sprite.transform.localPosition.y;
            }
            else
            {
                local_position.y = aligned_sprite.originPoint.localPosition.y;
            }

            // Z座標.
            if (aligned_sprite.movingDistance.z == 0.0f)
            {
                local_position.z = sprite.transform.localPosition.z;
            }
            else
            {
                local_position.z = aligned_sprite.originPoint.localPosition.z;
            }

            // 座標を移動.
            sprite.gameObject.transform.localPosition
                = local_position
                + (aligned_sprite.movingDistance * arrange_num);

            arrange_num++;
        }
    }

    [SerializeField]
    private LineUpSpriteData[] lineUpSprite = null;
}
