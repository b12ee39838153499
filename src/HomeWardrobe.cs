/*
 * Places a monster in the first free room of a home layout and fills that room's card with its
 * name, bars, icons and portrait. A room is free when its close cover is not at unit scale and its
 * mob card is scaled to zero. ShowBody scales the card to one, so the room is not picked again
 * until HideBody scales it back to zero.
 */
using UnityEngine;

public class HomeWardrobe : MonoBehaviour
{
    [SerializeField] private HomeBundle homeBundle;
    
    public MobHomeBundle GetBody(MonsterData monster)
    {
        // Floors are scanned first and rooms within each floor second, so lower indices fill
        // first; the messages show both as 1-based numbers.
        for(int i = 0; i < homeBundle.Levels.Length; i++)
        {
            LevelHomeBundle level = homeBundle.Levels[i];

            for(int j = 0; j < level.ArrayRoomHomeBundle.Length; j++)
            {
                RoomHomeBundle room = level.ArrayRoomHomeBundle[j];
                
                // Both checks use Unity's approximate Vector3 equality, not exact float
                // comparison.
                if (room.CloseRoomTransform.localScale != Vector3.one && room.HomeBundle.MobTransform.localScale == Vector3.zero)
                {
                    Debug.Log($"HOME → {monster.Name} заселяется: " + $"этаж {i + 1}, комната {j + 1}");
                    GameNarrator.System($"{monster.Name} заселяется: " + $"этаж {i + 1}, комната {j + 1}"); 
                    FillBody(room.HomeBundle, monster);
                    ShowBody(room.HomeBundle);
                    return room.HomeBundle;
                }
            }
        }
        
        Debug.LogWarning("HOME → свободного места не найдено!");
        // Returned when every room is closed or occupied, so callers must handle null.
        return null;
    }
    
    private void FillBody(MobHomeBundle body, MonsterData monster)
    {
        var sprites = MonsterCardRouter.Instance.SpritesCollection;
        
        body.MobName.text = monster.Name;
        // Burnout and suspicion are read on a 0–100 scale; 150 gives a full bar and -5 an empty
        // one.
        body.MobBurnoutFill.fillAmount = Mathf.Clamp01(monster.Burnout / 100f);
        body.MobSuspicionFill.fillAmount = Mathf.Clamp01(monster.Suspicion / 100f);

        body.MobSpecies.sprite = sprites.Species[monster.SpeciesIndex];
        body.MobEstate.sprite = sprites.Estate[(int)monster.SocialClass];

        // A species index outside 0–4 yields no array, which drops to the gender default portrait,
        // as does an out-of-range portrait index.
        var portraits = GetPortraits(sprites, monster.Gender, monster.SpeciesIndex);

        if (portraits != null &&
            monster.PortraitIndex >= 0 &&
            monster.PortraitIndex < portraits.Length)
        {
            body.MobPortrait.sprite = portraits[monster.PortraitIndex];
        }
        else
        {
            body.MobPortrait.sprite = sprites.DefaultPortraits[(int)monster.Gender];
        }
    }
    
    public void ShowBody(MobHomeBundle body)
    {
        Debug.Log($"HOME SHOW → ДО: {body.MobTransform.localScale}");

        body.MobTransform.localScale = Vector3.one;

        Debug.Log($"HOME SHOW → ПОСЛЕ: {body.MobTransform.localScale}");
    }

    public void HideBody(MobHomeBundle body)
    {
        body.MobTransform.localScale = Vector3.zero;
    }
    
    private Sprite[] GetPortraits(MonsterSpritesCollection sprites, Gender gender, int speciesIndex)
    {
        // Every gender other than Male takes the female arrays.
        if (gender == Gender.Male)
        {
            return speciesIndex switch
            {
                0 => sprites.MaleVampirePortraits,
                1 => sprites.MaleWerewolfPortraits,
                2 => sprites.MaleLeshyPortraits,
                3 => sprites.MaleZombiePortraits,
                4 => sprites.MaleDjinnPortraits,
                _ => null
            };
        }
        else
        {
            return speciesIndex switch
            {
                0 => sprites.FemaleVampirePortraits,
                1 => sprites.FemaleWerewolfPortraits,
                2 => sprites.FemaleLeshyPortraits,
                3 => sprites.FemaleZombiePortraits,
                4 => sprites.FemaleDjinnPortraits,
                _ => null
            };
        }
    }


}
