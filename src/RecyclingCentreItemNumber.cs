using System.Collections.Generic;
using HutongGames.PlayMaker;

/// <summary>
/// Scripted condition comparing the active or inactive item count of a named pool against
/// itemNumber.
/// </summary>
public class RecyclingCentreItemNumber : Condition {
    public string recyclingCentreName = "Recycling Centre Name";
    public bool countActive = true;
    public int itemNumber;
    public IntEvalType EvaluationType;

    protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {

        // Determine if there are any of them first...
        int _number = 0;

        // An unknown centre name leaves the count at zero, so Equal 0 or LessThan tests still
        // pass.
        RecyclingCentre _rc = RecyclingCentre.FindRecyclingCentre(recyclingCentreName);

        if (_rc != null) {
            if (countActive) {
                _number = _rc.NumberActive;
            } else {
                _number = _rc.NumberInactive;
            }
        }

        switch (EvaluationType) {
            case IntEvalType.Equal:
                return _number == itemNumber;
            case IntEvalType.GreaterThan:
                return _number > itemNumber;
            case IntEvalType.LessThan:
                return _number < itemNumber;
            case IntEvalType.GreaterThanOrEqual:
                return _number >= itemNumber;
            case IntEvalType.LessThanOrEqual:
                return _number <= itemNumber;
            // An unhandled evaluation type always fails the condition.
            default:
                return false;
        }
    }
}
