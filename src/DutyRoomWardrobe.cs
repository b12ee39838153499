/*
 * Keeps a fixed pool of prebuilt monster bodies for the duty room, lends one to a monster actor
 * filled with that monster's data, and takes it back later. A body counts as free while its
 * transform's local scale is zero: ShowBody sets the scale to one and HideBody sets it to zero, so
 * that scale is the only occupancy flag. Actors is a parallel array to mobReadyBundles. Slot i
 * records which actor holds body i, and WorkColor is read at the same index, so each slot has its
 * own colour. Awake must run before GetBody or ReturnBody, because both index Actors.
 */
using UnityEngine;
using UnityEngine.UI;

public class DutyRoomWardrobe : MonoBehaviour
{
   /// <summary>
   /// The serialized order fixes the slot index used for Actors and for WorkColor, so
   /// mobColor.WorkColor needs an entry for every index in this array.
   /// </summary>
   [SerializeField] private MobReadyBundle[] mobReadyBundles;

   [SerializeField] private MobColor mobColor;

   public MonsterActor[] Actors { get; private set; }

   private void Awake()
   {
      // Sized to the pool once, with one entry per body, and empty until GetBody fills a slot.
      Actors = new MonsterActor[mobReadyBundles.Length];
   }

   /// <summary>
   /// Takes the lowest-index body whose scale is zero. For example, if bodies 0 and 1 are shown and
   /// body 2 is hidden, slot 2 gets the actor and WorkColor[2], and body 2 is filled and shown. If
   /// no body is free, it logs and returns null with the neutral colour, so callers still get a
   /// colour.
   /// </summary>
   public MobReadyBundle GetBody(MonsterActor actor, MonsterData monster, out Color color)
   {
      for (int i = 0; i < mobReadyBundles.Length; i++)
      {
         MobReadyBundle body = mobReadyBundles[i];

         // Тушка считается свободной, если она не отображается на карте
         bool isInactive = body.MobTransform.localScale == Vector3.zero;

         if (!isInactive)
         {
            continue;
         }

         Actors[i] = actor;
         color = mobColor.WorkColor[i];
         FillBody(body, monster, color);
         ShowBody(body);

         return body;
      }

      Debug.Log("Нет свободных тушек в дежурке!");

      color = mobColor.NetralColor;

      return null;
   }

   /// <summary>
   /// Finds the body by reference and hides it, which is what lets GetBody hand that slot out
   /// again. A null body is ignored, and a body from outside the pool only logs a warning.
   /// </summary>
   public void ReturnBody(MobReadyBundle body)
   {
      if (body == null)
      {
         return;
      }

      for (int i = 0; i < mobReadyBundles.Length; i++)
      {
         if (mobReadyBundles[i] == body)
         {
            HideBody(body);
            Actors[i] = null;
            return;
         }
      }

      Debug.LogWarning("DUTY ROOM → возвращаемая тушка не найдена!");
   }

   public Color GetNeutralColor()
   {
      return mobColor.NetralColor;
   }

   private void FillBody(MobReadyBundle body, MonsterData monster, Color color)
   {
      MonsterSpritesCollection sprites = MonsterCardRouter.Instance.SpritesCollection;

      // Both backgrounds take the slot colour, so the popup matches its body.
      body.Bg.color = color;
      body.PopUpBundle.Bg.color = color;

      // The stats are read on a 0 to 100 scale: a Suspicion of 45 gives a fill of 0.45, and 130 is
      // clamped to 1.
      body.MobSuspicionFill.fillAmount = Mathf.Clamp01(monster.Suspicion / 100f);
      body.MobBurnoutFill.fillAmount = Mathf.Clamp01(monster.Burnout / 100f);

      body.PopUpBundle.MobName.text = monster.Name;
      body.PopUpBundle.StatusName.text = ClientType.Status[monster.StatusIndex];
      body.PopUpBundle.SpeciesImg.sprite = sprites.Species[monster.SpeciesIndex];
      body.PopUpBundle.PostName.text = string.Empty;

      Sprite[] portraits = GetPortraits(sprites, monster.Gender, monster.SpeciesIndex);

      // Falls back to the per-gender default portrait when GetPortraits finds no set for the
      // species or PortraitIndex is outside the set. DefaultPortraits is indexed by the Gender
      // value's integer.
      if (portraits != null && monster.PortraitIndex >= 0 && monster.PortraitIndex < portraits.Length)
      {
         body.PortraitImg.sprite = portraits[monster.PortraitIndex];
      }
      else
      {
         body.PortraitImg.sprite = sprites.DefaultPortraits[(int)monster.Gender];
      }
   }

   public void ShowBody(MobReadyBundle body)
   {
      body.MobTransform.localScale = Vector3.one;
   }

   public void HideBody(MobReadyBundle body)
   {
      body.MobTransform.localScale = Vector3.zero;
   }

   /// <summary>
   /// Male uses the male arrays and every other gender uses the female ones. Species indices 0 to 4
   /// map to fixed arrays, and any other index returns null.
   /// </summary>
   private Sprite[] GetPortraits(MonsterSpritesCollection sprites, Gender gender, int speciesIndex)
   {
      if (gender == Gender.Male)
      {
         switch (speciesIndex)
         {
            case 0:
               return sprites.MaleVampirePortraits;

            case 1:
               return sprites.MaleWerewolfPortraits;

            case 2:
               return sprites.MaleLeshyPortraits;

            case 3:
               return sprites.MaleZombiePortraits;

            case 4:
               return sprites.MaleDjinnPortraits;

            default:
               return null;
         }
      }

      switch (speciesIndex)
      {
         case 0:
            return sprites.FemaleVampirePortraits;

         case 1:
            return sprites.FemaleWerewolfPortraits;

         case 2:
            return sprites.FemaleLeshyPortraits;

         case 3:
            return sprites.FemaleZombiePortraits;

         case 4:
            return sprites.FemaleDjinnPortraits;

         default:
            return null;
      }
   }
}
