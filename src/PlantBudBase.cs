/*
 * Declares branch data and the abstract base for plant buds, which keep their plant properties,
 * their root and a life window. SetLifeInstant sets the bud's own scale from a life value, then
 * passes that value to an overridable children hook. Leaving the window hides the bud and calls
 * EndLife once.
 */
using UnityEngine;

public struct PlantBranch
{
    public Vector3[] BudPositions { get; set; }

    public float[] BudThickness { get; set; }
    public bool IsRoot { get; set; }
}

public abstract class PlantBudBase : StartUpShutDownBehaviour
{
    public int Order { get; set; }
    public int NodeDepth { get; set; }

    public PlantProperties ThePlantProperties { get; protected set; }
    public PlantRoot MyRoot { get; protected set; }

    public float LocalScale { get; protected set; }
    public float ScaleMultiplier { get; protected set; }

    public float LifeStart { get; private set; }
    public float LifeEnd { get; private set; }

    public bool IsShown { get; protected set; }

    public virtual void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd)
    {
        ThePlantProperties = thePlantProperties;
        MyRoot = myRoot;
        IsShown = true;
        ScaleMultiplier = 1;
        LifeStart = lifeStart;
        LifeEnd = lifeEnd;

        LocalScale = 1.0f;

        // Seeds Unity's shared generator, so random choices made in a derived Init after this call
        // repeat for the same seed.
        UnityEngine.Random.seed = MySeed;

        if (MyTransform == null)
        {
            Debug.LogError("Cannot expand plant bud which hasn't been started: " + name);
        }
    }

    protected virtual void Hide()
    {
        IsShown = false;
    }

    protected virtual void Show()
    {
        IsShown = true;
    }

    public virtual void SetLifeMineInstant(float life)
    {
        // EndLife runs only on the change from shown to hidden, not on every out-of-window call.
        if (life < LifeStart || life > LifeEnd)
        {
            if (IsShown)
            {
                LocalScale = 0f;
                Hide();
                EndLife();
            }
        }
        else
        {
            if (!IsShown)
            {
                Show();
            }
            // Growth curve ln(lerp(1, e, t)): it is 0 at LifeStart, 1 at LifeEnd and about 0.62
            // halfway, so buds grow fastest early.
            LocalScale = Mathf.InverseLerp(LifeStart, LifeEnd, life);
            LocalScale = Mathf.Lerp(1, 2.71828f, LocalScale);
            LocalScale = Mathf.Log(LocalScale);
        }
    }

    public virtual void SetLifeChildrenInstant(float life)
    {
    }

    public virtual void SetLifeInstant(float life)
    {
        SetLifeMineInstant(life);
        SetLifeChildrenInstant(life);
    }

    public abstract void EndLife();
}
