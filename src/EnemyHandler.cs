using UnityEngine;
using UnityEngine.UI;

public class EnemyHandler : MonoBehaviour
{
    public Image _healthBar;
    public float _maxHealth = 100;
    public float _damagePerHit = 1;
    float health;
    void Awake()
    {
        health = _maxHealth;
    }
    /// <summary>
    /// Takes one hit's damage off; at zero health the enemy is gone.
    /// </summary>
    public void UpdateEnemyHealthBar()
    {
        health -= _damagePerHit;
        _healthBar.fillAmount = health / _maxHealth;
        if (health <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
