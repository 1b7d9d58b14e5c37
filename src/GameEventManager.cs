/*
 * Spawns groups of three riders above the cart and fires timed missile volleys, running as one
 * instance that persists across scenes. Before each rider drop it asks the scene's GameManager
 * whether the rider cap is reached. Each rider's prefab is picked by weighted random choice from
 * menPercent, and each gets a z depth from a counter that cycles through 1 to 9. Missile volleys
 * are scheduled by method name through Invoke, and each shotMissile_ variant only supplies a start
 * height and a gravity scale.
 */
using UnityEngine;

public class GameEventManager : SingletonMonoBehaviour<GameEventManager> {

    public GameObject[] menPrefabs;
    public float[] menPercent;
    public GameObject missilePrefab;

    private int z;
    private float menOffsetY = 7f;

    /// <summary>
    /// Destroy(this) removes only this duplicate component and leaves its GameObject in place; the
    /// surviving instance is kept across scene loads.
    /// </summary>
    public void Awake ()
	{
		if( this != Instance )
		{
			Destroy (this);
			return;
		}
		
		DontDestroyOnLoad( this.gameObject );
	}
	
	void Start () {
        z = 0;
	}
	
	void Update () {
	}

    public void DropMen()
    {
        // Each of the three spawns below uses fixed offsets from the object named "Cart", with
        // menOffsetY added to every height.
        if (checkRiderFull()) return;
        Vector3 cartPos = GameObject.Find("Cart").transform.position;
        int managerId = 0;
        //1人目
        managerId = choiceMan();
        shiftZ();
        Instantiate((GameObject)menPrefabs[managerId], new Vector3(cartPos.x + 0.6028482f, cartPos.y + menOffsetY + 11.02633f, (float)z), Quaternion.Euler(new Vector3(0, 0, 0)));
        //2人目
        managerId = choiceMan();
        shiftZ();
        Instantiate((GameObject)menPrefabs[managerId], new Vector3(cartPos.x + -0.1565735f, cartPos.y + menOffsetY + 8.532195f, (float)z), Quaternion.Euler(new Vector3(0, 0, 0)));
        //3人目
        managerId = choiceMan();
        shiftZ();
        Instantiate((GameObject)menPrefabs[managerId], new Vector3(cartPos.x + -0.2809578f, cartPos.y + menOffsetY + 6.66643f, (float)z), Quaternion.Euler(new Vector3(0, 0, 0)));
    }

    /// <summary>
    /// The cap is checked now and again when the parameterless overload runs after the delay, since
    /// riders may be added in between. Invoke runs on scaled time, so while Time.timeScale is zero
    /// the drop is held back.
    /// </summary>
    public void DropMen(float delay)
    {
        if (checkRiderFull()) return;
        Invoke("DropMen", delay);
    }

    private bool checkRiderFull()
    {
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        if (gameManager.IsRiderFull())
        {
            Debug.Log("DropMen Avoided.");
            gameManager.ShowKinshiMark();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sums the weights, draws a point in that range and returns the first index whose running
    /// total reaches it. With weights 50, 30 and 20 and a draw of 65, the running totals are 50
    /// then 80, so index 1 is chosen. Only indices present in both arrays take part, and a zero
    /// total draws 0 and returns index 0.
    /// </summary>
    private int choiceMan()
    {
        float total = 0.0f;
        for (int i = 0; i < menPrefabs.Length; i++)
        {
            if (i >= menPercent.Length) break;
            total += menPercent[i];
        }

        float randomPoint = Random.Range(0f, total);
        float value = 0f;
        int result = 0;

        for (int i = 0; i < menPrefabs.Length; i++)
        {
            if (i >= menPercent.Length) break;

            value += menPercent[i];
            result = i;
            if (randomPoint <= value) break;
        }

        return result;
    }

    /// <summary>
    /// Yields z values 1..9, then repeats, so each drop of three gets ascending values.
    /// </summary>
    private void shiftZ()
    {
        z += 1;
        if (z > 9) z = 1;
    }

    /// <summary>
    /// Seven missiles start between 0.2 and 4.0 seconds after the call, in a fixed order of heights
    /// and gravity scales.
    /// </summary>
    public void LaunchMissiles()
    {
        Invoke("shotMissile_A", 0.2f);
        Invoke("shotMissile_B", 0.7f);
        Invoke("shotMissile_F", 1.1f);
        Invoke("shotMissile_C", 1.4f);
        Invoke("shotMissile_G", 1.7f);
        Invoke("shotMissile_D", 2.5f);
        Invoke("shotMissile_E", 4.0f);
    }

    /// <summary>
    /// Every missile enters at x 25 and moves left at 35 units per second. A negative gravity scale
    /// makes it drift upward as it flies, and a positive one makes it fall.
    /// </summary>
    private void shotMissile(float y, float vx, float gravity)
    {
        GameObject missile = (GameObject)(Instantiate((GameObject)missilePrefab, new Vector3(25f, y, 0f), Quaternion.Euler(new Vector3(0, 0, 0))));
        missile.rigidbody2D.velocity = new Vector2(vx, 0f);
        missile.rigidbody2D.gravityScale = gravity;

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotMissile();
    }

    private void shotMissile_A()
    {
        shotMissile(-0.5f, -35f, -0.2f);
    }

    private void shotMissile_B()
    {
        shotMissile(8.0f, -35f, -0.3f);
    }

    private void shotMissile_C()
    {
        shotMissile(1.0f, -35f, 0.7f);
    }

    private void shotMissile_D()
    {
        shotMissile(6.0f, -35f, -0.3f);
    }

    private void shotMissile_E()
    {
        shotMissile(1.2f, -35f, 0.2f);
    }

    private void shotMissile_F()
    {
        shotMissile(5.0f, -35f, -0.9f);
    }

    private void shotMissile_G()
    {
        shotMissile(-3.0f, -35f, 0.1f);
    }
}
