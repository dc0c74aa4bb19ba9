/*
 * Turns a scene object into a pickup: activating it through the inventory adds the set item type
 * and count, and the item type supplies its name and icon.
 */
using UnityEngine;

public class TakeObject : InteractiveObject {

    [SerializeField] private Inventar.GOTypes _goType = Inventar.GOTypes.Bomb_with_a_clock;
    [SerializeField] private int count = 1;

    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public override void ActivateByInventar(Inventar inventar)
    {
        inventar.AddObjects (_goType, count);
        // Unity destroys the object once the current frame ends.
        Destroy (this.gameObject);
    }

    public override string GetName()
    {
        return _goType.ToString ();
    }

    public override Sprite GetIcon()
    {
        return Inventar.GetIcon (_goType);
    }
}
