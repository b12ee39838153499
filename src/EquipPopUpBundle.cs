/*
 * Groups six ModBundle entries, one per stat modifier, with the popup's transform, each exposed
 * through a read-only property.
 */
using UnityEngine;

public class EquipPopUpBundle : MonoBehaviour
{
    /// <summary>
    /// Some field names differ from their properties (modCarisma, modIEnergy); renaming a
    /// serialized field drops its Inspector assignment.
    /// </summary>
    [SerializeField] private ModBundle modCarisma;
    [SerializeField] private ModBundle modPatience;
    [SerializeField] private ModBundle modLearning;
    [SerializeField] private ModBundle modIEnergy;
    [SerializeField] private ModBundle modCarefulness;
    [SerializeField] private ModBundle modAdaptability;

    [SerializeField] private Transform popUpTransform;

    public ModBundle ModCharisma => modCarisma;
    public ModBundle ModPatience => modPatience;
    public ModBundle ModLearning => modLearning;
    public ModBundle ModEnergy => modIEnergy;
    public ModBundle ModCarefulness => modCarefulness;
    public ModBundle ModAdaptability => modAdaptability;

    public Transform PopUpTransform => popUpTransform;
}
