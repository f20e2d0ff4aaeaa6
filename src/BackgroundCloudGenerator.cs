/*
 * Spawns pooled cloud objects at one wall and sends them across toward the other, returning each
 * to the pool once it has fully passed the far wall. Two coroutines, started on enable and stopped
 * on disable, share the clouds list. The generator adds a cloud, waits a randomized interval, and
 * then waits while howMany clouds are alive. The updater scans the list every 0.1 s and releases
 * clouds that are outside. Each cloud is given a signed speed when it spawns and is placed at the
 * start wall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackgroundCloudGenerator : MonoBehaviour
{
    public enum Direction
    {
        RightToLeft, LeftToRight,
    }

    /// <summary>
    /// Base horizontal speed. Each cloud gets this times a random 0.5–1.25, and the spawn interval
    /// divides by a separately jittered copy.
    /// </summary>
    public float speed;
    public float maxY;
    public float minY;

    public Direction direction;

    /// <summary>
    /// Caps how many clouds can be alive at once, and also divides the wall distance into spacing.
    /// </summary>
    public int howMany;
    public Transform leftWall;
    public Transform rightWall;

    /// <summary>
    /// Horizontal gap between walls divided by howMany. It is set once each time the generator
    /// starts. For example, walls 20 apart with howMany 5 give 4.
    /// </summary>
    float spacing;

    List<BackgroundCloudItem> clouds = new List<BackgroundCloudItem>();

    void OnEnable()
    {
        // Both coroutines are started by name so the matching StopCoroutine names in OnDisable can
        // stop them.
        StartCoroutine("coGenerator");
        StartCoroutine("coUpdate");
    }

    void OnDisable()
    {
        StopCoroutine("coGenerator");
        StopCoroutine("coUpdate");
    }

    IEnumerator coGenerator()
    {
        spacing = Extensions.DistanceX(leftWall.position, rightWall.position) / howMany;

        while (true)
        {
            // Pause only holds spawning; coUpdate keeps removing clouds that have left.
            while (GameMap.Pause)
                yield return null;

            generateCloud();
            
            // This local shadows the field. With spacing 4, a speed of 2 and a factor of 1, the
            // wait is 4/2 × 0.7–1.3, which is 1.4–2.6 s.
            float speed = this.speed * MathUtil.random(0.75f, 1.25f);
            yield return new WaitForSeconds(spacing / speed * MathUtil.random(0.7f, 1.3f));

            // With the list full, this polls until coUpdate frees a slot.
            while (clouds.Count >= howMany)
                yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator coUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            // Walking backwards keeps RemoveAt from shifting clouds that have not been checked
            // yet.
            for (int i = clouds.Count - 1; i >= 0; i--)
            {
                if (IsOutSide(clouds[i]))
                {
                    ObjectPool.Release(clouds[i].gameObject);
                    clouds.RemoveAt(i);
                }
            }
        }
    }

    void generateCloud()
    {
        BackgroundCloudItem item = ObjectPool.Obtain("Cloud").GetComponent<BackgroundCloudItem>();

        float posY = MathUtil.random(minY, maxY);

        float cloudSpeed = speed * MathUtil.random(0.5f, 1.25f);

        // Right-to-left clouds get a negative speed.
        cloudSpeed *= this.direction == Direction.RightToLeft ? -1 : 1;
        item.speed = cloudSpeed;

        Transform _transform = item.transform;
        _transform.SetParent(transform);
        // X starts at the wall the cloud enters from. Y is set locally after parenting, so minY
        // and maxY are in this object's local space.
        _transform.position = new Vector3(this.direction == Direction.RightToLeft ? rightWall.position.x : leftWall.position.x, 0, 0);
        _transform.SetLocalY(posY);

        clouds.Add(item);
    }

    bool IsOutSide(BackgroundCloudItem cloud)
    {

        // A cloud counts as gone only when its trailing edge has crossed the far wall, so it never
        // vanishes while partly visible.
        if (direction == Direction.RightToLeft)
        {
            if (cloud.Right <= leftWall.position.x)
                return true;
        }
        else
        {
            if (cloud.Left >= rightWall.position.x)
                return true;
        }

        return false;
    }
}
