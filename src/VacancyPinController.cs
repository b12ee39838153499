/*
 * Drives the map pins for vacancies. It maps each pin to its VacancyRuntime, pulses pins whose
 * vacancy has no monster, lifts a hovered pin's popup onto a top layer, and opens the vacancy card
 * on click. Register stores the pair and hands the pin and this controller to the pin's
 * PinEventRelay. At each croupier global turn start, RestartAttention looks at every stored pin
 * again: a pin with no monster pulses and a pin with a monster stands still. The two popup fields
 * are shared between OnPointerEnter and OnPointerExit.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class VacancyPinController : MonoBehaviour
{
   /// <summary>
   /// Keyed by pin, so registering the same pin again replaces its vacancy.
   /// </summary>
   private readonly Dictionary<PinBundle, VacancyRuntime> vacancies = new();

   [Header("Системы")]
   [SerializeField] private CroupierController croupier;

   [Header("UI")]
   [SerializeField] private Transform popupTopLayer;
   [SerializeField] private VacancyCardController vacancyCardController;

   [Header("Новая вакансия")]
   [SerializeField] private float attentionScale;
   [SerializeField] private float attentionDuration;

   /// <summary>
   /// Holds one saved parent and sibling index at a time; OnPointerExit restores whatever the last
   /// OnPointerEnter saved, so enter and exit must come in pairs.
   /// </summary>
   private Transform currentPopupParent;
   private int currentPopupSiblingIndex;

   private void OnEnable()
   {
      if (croupier != null)
         croupier.GlobalTurnStarted += OnGlobalTurnStarted;
   }

   private void OnDisable()
   {
      if (croupier != null)
         croupier.GlobalTurnStarted -= OnGlobalTurnStarted;
   }

   private void OnGlobalTurnStarted(int currentTurn)
   {
      RestartAttention();
   }

   /// <summary>
   /// Does nothing unless the pin, the runtime and its VacancySO are all non-null.
   /// </summary>
   public void Register(PinBundle pin, VacancyRuntime vacancy)
   {
      if (pin == null)
         return;

      if (vacancy == null)
         return;

      if (vacancy.Vacancy == null)
         return;

      // Stored before the relay check, so a pin without a relay stays registered and is pulsed or
      // stilled by the next turn refresh.
      vacancies[pin] = vacancy;

      pin.PinName.text = vacancy.Vacancy.CompanyName;
      pin.VacancyName.text = vacancy.Vacancy.PositionName;


      PinEventRelay pinEventRelay = pin.GetComponent<PinEventRelay>();

      if (pinEventRelay == null)
      {
         Debug.LogError("На " + pin.name + " нет PinEventRelay");
         return;
      }

      pinEventRelay.Initialize(pin, this);

      if (vacancy.Monster == null)
      {
         StartAttention(pin);
      }
      else
      {
         StopAttention(pin);
      }
   }

   public void RestartAttention()
   {
      foreach (KeyValuePair<PinBundle, VacancyRuntime> pair in vacancies)
      {
         PinBundle pin = pair.Key;
         VacancyRuntime vacancy = pair.Value;

         if (pin == null)
            continue;

         if (vacancy == null)
            continue;

         if (vacancy.Monster != null)
         {
            StopAttention(pin);
         }
         else
         {
            StartAttention(pin);
         }
      }
   }

   /// <summary>
   /// Finds the pin whose stored runtime is this exact object and stops only the first match. A
   /// vacancy that was never registered changes nothing.
   /// </summary>
   public void StopAttention(VacancyRuntime vacancy)
   {
      if (vacancy == null)
         return;

      foreach (KeyValuePair<PinBundle, VacancyRuntime> pair in vacancies)
      {
         PinBundle pin = pair.Key;
         VacancyRuntime savedVacancy = pair.Value;

         if (ReferenceEquals(savedVacancy, vacancy))
         {
            StopAttention(pin);
            return;
         }
      }
   }

   // ========================================
   // ВАКАНСИИ ТРЕБУЮТ ВНИМАНИЯ ИГРОКА
   // ========================================
   private void StartAttention(PinBundle pin)
   {
      if (pin == null)
         return;

      if (pin.PinTransform == null)
         return;

      // Killing the running tweens first keeps repeated calls from stacking loops, and resetting
      // the scale makes every pulse start from rest.
      pin.PinTransform.DOKill();

      pin.PinTransform.localScale = Vector3.one;

      // Infinite yoyo loops swing the scale between one and attentionScale. With attentionScale
      // 1.2 and attentionDuration 0.5, the pin grows to 1.2 over 0.5 s and shrinks back over the
      // next 0.5 s.
      pin.PinTransform.DOScale(
            Vector3.one * attentionScale,
            attentionDuration
         )
         .SetEase(Ease.InOutSine)
         .SetLoops(-1, LoopType.Yoyo);
   }

   // ==========================
   // ВАКАНСИЯ ДОБАВЛЕНА В ОТКЛИК
   // ==========================
   private void StopAttention(PinBundle pin)
   {
      if (pin == null)
         return;

      if (pin.PinTransform == null)
         return;

      // A killed tween leaves the scale mid-pulse, so it is set back to one.
      pin.PinTransform.DOKill();

      pin.PinTransform.localScale = Vector3.one;
   }

   public void UnregisterAll()
   {
      foreach (KeyValuePair<PinBundle, VacancyRuntime> pair in vacancies)
      {
         PinBundle pin = pair.Key;

         StopAttention(pin);
      }

      // Cleared after the loop, because removing entries inside the foreach would break the
      // enumeration.
      vacancies.Clear();
   }

   public void OnPointerEnter(PinBundle pin)
   {
      if (!vacancies.ContainsKey(pin))
         return;

      Transform popupTransform = pin.PopUpTransform;

      currentPopupParent = popupTransform.parent;
      currentPopupSiblingIndex = popupTransform.GetSiblingIndex();

      // The true argument keeps the popup's world position while it moves under popupTopLayer, and
      // moving it to the last sibling draws it above its siblings. Setting the scale to
      // NormalSizePopUp is what makes it visible.
      popupTransform.SetParent(popupTopLayer, true);
      popupTransform.SetAsLastSibling();

      popupTransform.localScale = pin.NormalSizePopUp;
   }

   public void OnPointerExit(PinBundle pin)
   {
      if (!vacancies.ContainsKey(pin))
         return;

      Transform popupTransform = pin.PopUpTransform;

      // A scale of zero hides the popup before it goes back to its saved parent and slot.
      popupTransform.localScale = Vector3.zero;
      popupTransform.SetParent(currentPopupParent, true);
      popupTransform.SetSiblingIndex(currentPopupSiblingIndex);
   }

   public void Unregister(PinBundle pin)
   {
      if (pin == null)
         return;

      StopAttention(pin);
      vacancies.Remove(pin);
   }

   public void OnClick(PinBundle pin)
   {
      // Unknown pins are ignored. The pulse stops on click even if no monster is assigned, and the
      // next turn refresh starts it again while the vacancy still has none.
      if (!vacancies.TryGetValue(pin, out VacancyRuntime vacancy))
         return;

      // ЗАБИРАЕТСЯ ВАКАНСИЯ
      StopAttention(pin);

      vacancyCardController.Show(vacancy);
   }
}
