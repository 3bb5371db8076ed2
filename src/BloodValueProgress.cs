/*
 * Shows self and enemy HP as animated sliders plus digit sprites. Each UISprite array is split in
 * half: the first half holds the current HP digits right-aligned against the middle, and the
 * second half holds the max HP digits left-aligned from the middle. Create* fills both halves and
 * snaps the slider. Change* adds a delta, redraws only the current half and sets a new target
 * ratio, and Update eases each slider toward its target.
 */
using UnityEngine;

public class BloodValueProgress : MonoBehaviour {
    public UISlider selfProgress;
    public UISlider enemyProgress;
    public UIAtlas valueAtlas;
    public UISprite[] selfAllValue;
    public UISprite[] enemyAllValue;
    int curSelfHp;
    int curEnemyHp;
    int maxSelfHp;
    int maxEnemyHp;

    /// <summary>
    /// Target slider ratios for Update; 1 means a full bar.
    /// </summary>
    public float selfCurValue = 1;
    public float enemyCurValue = 1;
    /// <summary>
    /// Slider units per second, so 1 moves a full bar in one second.
    /// </summary>
    public float speed = 1;
    
    void Update()
    {
        // Steps toward the target and clamps on arrival so it never overshoots; for example, going
        // from 1.0 to 0.5 at speed 1 takes half a second.
        if (selfProgress.sliderValue != selfCurValue)
        {
            if (selfProgress.sliderValue > selfCurValue)
            {
                selfProgress.sliderValue -= Time.deltaTime * speed;
                if (selfProgress.sliderValue <= selfCurValue)
                {
                    selfProgress.sliderValue = selfCurValue;
                }
            }
            else
            {
                selfProgress.sliderValue += Time.deltaTime * speed;
                if (selfProgress.sliderValue >= selfCurValue)
                {
                    selfProgress.sliderValue = selfCurValue;
                }
            }
        }

        if (enemyProgress.sliderValue != enemyCurValue)
        {
            if (enemyProgress.sliderValue > enemyCurValue)
            {
                enemyProgress.sliderValue -= Time.deltaTime * speed;
                if (enemyProgress.sliderValue <= enemyCurValue)
                {
                    enemyProgress.sliderValue = enemyCurValue;
                }
            }
            else
            {
                enemyProgress.sliderValue += Time.deltaTime * speed;
                if (enemyProgress.sliderValue >= enemyCurValue)
                {
                    enemyProgress.sliderValue = enemyCurValue;
                }
            }
        }
    }

    void ClearAllSelfBloodValue()
    {
        for (int i = 0; i < selfAllValue.Length; i++)
        {
            // Clearing the atlas blanks a slot without changing its sprite name.
            selfAllValue[i].atlas = null;
        }
    }

    void ClearCurSelfBloodValue()
    {
        // Only the current-HP half is cleared, so the max digits stay in place.
        for (int i = 0; i < selfAllValue.Length / 2; i++)
        {
            selfAllValue[i].atlas = null;
        }
    }
    void ClearAllEnemyBloodValue()
    {
        for (int i = 0; i < enemyAllValue.Length; i++)
        {
            enemyAllValue[i].atlas = null;
        }
    }

    void ClearCurEnemyBloodValue()
    {
        for (int i = 0; i < enemyAllValue.Length / 2; i++)
        {
            enemyAllValue[i].atlas = null;
        }
    }

    public void ChangeSelfBloodValue(int changeHp)
    {
        ClearCurSelfBloodValue();
        curSelfHp += changeHp;
        int hp = curSelfHp;
        // The shown digits are clamped at 0, but curSelfHp itself can stay negative, so the slider
        // ratio can drop below 0.
        if (curSelfHp < 0)
        {
            hp = 0;
        }
        int len = (hp + "").Length;
        // Writes digits from the most significant one, with num = 10^i. In a 10-slot array, 345
        // puts 3 in slot 2, 4 in slot 3 and 5 in slot 4. The digit count must fit in half the
        // array.
        for (int i = len - 1; i >= 0; i--)
        {
            selfAllValue[selfAllValue.Length / 2 - 1 - i].atlas = valueAtlas;
            int num = 1;
            for (int j = 0; j < i; j++)
            {
                num *= 10;
            }
            selfAllValue[selfAllValue.Length / 2 - 1 - i].spriteName = "bnum_" + (hp / num);
            hp -= (hp / num) * num;
        }
        // This is float division, so a max of 0 gives Infinity or NaN instead of throwing.
        selfCurValue = (float)curSelfHp / (float)maxSelfHp;
    }

    public void ChangeEnemyBloodValue(int changeHp)
    {
        // Same layout and rules as the self version, applied to the enemy arrays.
        ClearCurEnemyBloodValue();
        curEnemyHp += changeHp;
        int hp = curEnemyHp;
        if (curEnemyHp < 0)
        {
            hp = 0;
        }
        int len = (hp + "").Length;
        for (int i = len - 1; i >= 0; i--)
        {
            enemyAllValue[enemyAllValue.Length / 2 - 1 - i].atlas = valueAtlas;
            int num = 1;
            for (int j = 0; j < i; j++)
            {
                num *= 10;
            }
            enemyAllValue[enemyAllValue.Length / 2 - 1 - i].spriteName = "bnum_" + (hp / num);
            hp -= (hp / num) * num;
        }
        enemyCurValue = (float)curEnemyHp / (float)maxEnemyHp;
    }

    public void CreateSelfBloodValue(int hp, int maxHp)
    {
        ClearAllSelfBloodValue();
        curSelfHp = hp;
        maxSelfHp = maxHp;
        int len = (hp + "").Length;
        for (int i = len - 1; i >= 0; i--)
        {
            selfAllValue[selfAllValue.Length / 2 - 1 - i].atlas = valueAtlas;
            int num = 1;
            for (int j = 0; j < i; j++)
            {
                num *= 10;
            }
            selfAllValue[selfAllValue.Length / 2 - 1 - i].spriteName = "bnum_" + (hp / num);
            hp -= (hp / num)*num;
        }

        // Max HP digits run forward from the middle: 1000 in a 10-slot array fills slots 5 to 8
        // with 1, 0, 0, 0.
        len = (maxHp + "").Length;
        for (int i = 0; i < len; i++)
        {
            selfAllValue[selfAllValue.Length / 2 + i].atlas = valueAtlas;
            int num = 1;
            for (int j = 0; j < len - 1 - i; j++)
            {
                num *= 10;
            }
            selfAllValue[selfAllValue.Length / 2 + i].spriteName = "bnum_" + (maxHp / num);
            maxHp -= (maxHp / num)*num;
        }
        selfCurValue = (float)curSelfHp / (float)maxSelfHp;
        // Creating snaps the slider straight to the ratio. The change methods only move the
        // target, which Update then eases toward.
        selfProgress.sliderValue = selfCurValue;
    }

    public void CreateEnemyBloodValue(int hp, int maxHp)
    {
        ClearAllEnemyBloodValue();
        curEnemyHp = hp;
        maxEnemyHp = maxHp;
        int len = (hp + "").Length;
        for (int i = len - 1; i >= 0; i--)
        {
            enemyAllValue[enemyAllValue.Length / 2 - 1 - i].atlas = valueAtlas;
            int num = 1;
            for (int j = 0; j < i; j++)
            {
                num *= 10;
            }
            enemyAllValue[enemyAllValue.Length / 2 - 1 - i].spriteName = "bnum_" + (hp / num);
            hp -= (hp / num) * num;
        }

        len = (maxHp + "").Length;
        for (int i = 0; i < len; i++)
        {
            enemyAllValue[enemyAllValue.Length / 2 + i].atlas = valueAtlas;
            int num = 1;
            for (int j = 0; j < len - 1 - i; j++)
            {
                num *= 10;
            }
            enemyAllValue[enemyAllValue.Length / 2 + i].spriteName = "bnum_" + (maxHp / num);
            maxHp -= (maxHp / num) * num;
        }
        enemyCurValue = (float)curEnemyHp / (float)maxEnemyHp;
        enemyProgress.sliderValue = enemyCurValue;
    }
}
