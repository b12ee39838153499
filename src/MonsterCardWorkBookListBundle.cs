/*
 * Pairs a content transform with a MonsterCardWorkBookBundle template, the same type that holds
 * each workbook entry's references.
 */
using UnityEngine;

public class MonsterCardWorkBookListBundle : MonoBehaviour
{
    [SerializeField] private Transform content;
    [SerializeField] private MonsterCardWorkBookBundle template;
    
    public Transform Content => content;
    public MonsterCardWorkBookBundle Template => template;
}
