/*
 * A Condition that compares the named centre's count of active or inactive items against
 * itemNumber using EvaluationType. A centre that cannot be found counts as zero items.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class RecyclingCentreItemNumber : Condition {
    public string recyclingCentreName = "Recycling Centre Name";
    public bool countActive = true;
    public int itemNumber;
    public IntEvalType EvaluationType;

    protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {

        // Determine if there are any of them first...
        int number = 0;

        RecyclingCentre recyclingCentre = RecyclingCentre.FindRecyclingCentre(recyclingCentreName);

        if (recyclingCentre != null) {
            if (countActive) {
                // Counts items that have been handed out and not yet shut down.
                number = recyclingCentre.NumberActive;
            } else {
                number = recyclingCentre.NumberInactive;
            }
        }

        // With countActive true, 3 active items and GreaterThan 2, the result is true. An unlisted
        // EvaluationType gives false.
        switch (EvaluationType) {
            case IntEvalType.Equal:
                return number == itemNumber;
            case IntEvalType.GreaterThan:
                return number > itemNumber;
            case IntEvalType.LessThan:
                return number < itemNumber;
            case IntEvalType.GreaterThanOrEqual:
                return number >= itemNumber;
            case IntEvalType.LessThanOrEqual:
                return number <= itemNumber;
            default:
                return false;
        }
    }
}
