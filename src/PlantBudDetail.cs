/*
 * Base for details that hang off a plant root. Init parents the detail to the root, registers it,
 * takes its current offset as the end of a grow-out path and precomputes twist offsets. It then
 * turns the detail to one side and toward preferredOrientation. Each life update shows only the
 * sub-element whose threshold band holds the scaled size. Animate places the detail along its path
 * plus a twist, then runs its twisters.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PlantBudDetail : PlantBudBase
{
    public static Color DRIED_COLOUR = new Color(0.95f, 0.2f, 0.1f);

    public float baseAngle = 20;
    public float preferredOrientation = 180;
    public float preferenceScale = 0.4f;

    public PlantDetailSideSelection sideSelection;

    public List<GameObject> subElements = new List<GameObject>();
    /// <summary>
    /// Parallel to subElements and expected in ascending order. Element i shows while ActualScale
    /// lies in [threshold i, threshold i+1), and the last element has no upper bound.
    /// </summary>
    public List<float> subElThresholds = new List<float>();

    public List<PlantBitTwister> twisters = new List<PlantBitTwister>();

    private Vector3 localPosStart;
    private Vector3 localPosEnd;

    private Vector3 localTwistPos;
    private Vector3 localTwistNeg;
    private float currentLife;

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd)
    {
        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);

        if (MyRoot != null)
        {
            MyTransform.parent = MyRoot.MyTransform;
            MyRoot.AddDetail(this);
            localPosStart = Vector3.zero;
            localPosEnd = MyTransform.localPosition;

            // Rotates the end point about z by its length times twistAmount degrees, so farther
            // details swing more; length 2 with twistAmount 1 turns it 2 degrees.
            localTwistPos = Quaternion.AngleAxis(localPosEnd.magnitude * ThePlantProperties.twistAmount, Vector3.forward) * localPosEnd - localPosEnd;
            localTwistNeg = Quaternion.AngleAxis(-localPosEnd.magnitude * ThePlantProperties.twistAmount, Vector3.forward) * localPosEnd - localPosEnd;

            switch (sideSelection)
            {
                case PlantDetailSideSelection.RandomSide:
                    MyTransform.localRotation = Quaternion.Euler(0, 0, baseAngle * (Random.value < 0.5f ? -1f : 1f)) * MyTransform.localRotation;
                    break;
                case PlantDetailSideSelection.BestForOrientation:
                    MyTransform.localRotation = Quaternion.Euler(0, 0, baseAngle * - Mathf.Sign(Vector3.Dot(Quaternion.Euler(0, 0, preferredOrientation) * Vector3.up, MyTransform.localRotation * Vector3.right))) * MyTransform.localRotation;
                    break;
            }

            // Blends preferenceScale of the way toward the preferred angle; a value of 0.4 moves
            // it 40%.
            MyTransform.localRotation = Quaternion.Lerp(MyTransform.localRotation, Quaternion.Euler(0, 0, preferredOrientation), preferenceScale);
        }
    }

    protected float ActualScale { get; private set; }



    public override void SetLifeMineInstant(float life)
    {
        currentLife = life;
        // LocalScale still holds the previous call's value here, because base.SetLifeMineInstant
        // recomputes it only after this loop.
        ActualScale = LocalScale*ScaleMultiplier;
        for (int i = 0; i < Mathf.Min(subElements.Count, subElThresholds.Count); i++)
        {
            bool b = (ActualScale >= subElThresholds[i] && (i + 1 < subElThresholds.Count ? ActualScale < subElThresholds[i + 1] : true));
            if (b && (!subElements[i].activeSelf))
            {
                subElements[i].SetActive(true);
            }
            else if (!b && (subElements[i].activeSelf))
            {
                subElements[i].SetActive(false);
            }
        }
        base.SetLifeMineInstant(life);
    }

    public virtual void Animate(float twistVal, float health)
    {
        if (twistVal > 0)
        {
            MyTransform.localPosition = Vector3.Lerp(localPosStart, localPosEnd, currentLife) + localTwistPos * twistVal * currentLife;
        }
        else
        {
            // -localTwistNeg * twistVal equals localTwistNeg times the size of twistVal, so a
            // negative twist uses the opposite-rotation offset.
            MyTransform.localPosition = Vector3.Lerp(localPosStart, localPosEnd, currentLife) + -localTwistNeg * twistVal * currentLife;
        }

        for (int i = 0; i < twisters.Count; i++)
        {
            twisters[i].Animate();
        }
    }
}
