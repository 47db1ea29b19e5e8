using UnityEngine;

public class Water : MonoBehaviour
{
    public float spawnLeftCoordinateX;
    public float spawnWidth;
    public float spawnTop;
    public float[] heights;

    private float[] velocities;
    private float depth = 4f;
    private float springConstant = 0.02f;
    private float damping = 0.04f;
    private float spread = 0.05f;

    void Start()
    {
        // A surface point each unit across, and a trigger under each stretch between two.
        int edgeCount = (int)spawnWidth;
        float step = spawnWidth / edgeCount;
        heights = new float[edgeCount + 1];
        velocities = new float[edgeCount + 1];
        for (int i = 0; i <= edgeCount; i++)
        {
            heights[i] = spawnTop;
        }
        for (int i = 0; i < edgeCount; i++)
        {
            GameObject detector = new GameObject("WaterDetector");
            detector.transform.parent = transform;
            detector.transform.position = new Vector3(spawnLeftCoordinateX + step * (i + 0.5f), spawnTop - depth / 2);
            detector.transform.localScale = new Vector3(step, depth, 1);
            detector.AddComponent<BoxCollider2D>().isTrigger = true;
            detector.AddComponent<WaterDetector>();
        }
    }

    void FixedUpdate()
    {
        // Each point springs back to spawnTop, damped, and is pulled by its neighbours.
        float[] before = (float[])heights.Clone();
        for (int i = 0; i < heights.Length; i++)
        {
            float left = i > 0 ? before[i - 1] : before[i];
            float right = i < before.Length - 1 ? before[i + 1] : before[i];
            float force = springConstant * (before[i] - spawnTop) + damping * velocities[i];
            velocities[i] += spread * (left + right - 2 * before[i]) - force;
            heights[i] += velocities[i];
        }
    }

    public void Splash(float xpos, float velocity)
    {
        // Only a splash over the water moves it: the nearest point takes the speed.
        if (xpos >= spawnLeftCoordinateX && xpos <= spawnLeftCoordinateX + spawnWidth)
        {
            int index = (int)((xpos - spawnLeftCoordinateX) / spawnWidth * (heights.Length - 1) + 0.5f);
            velocities[index] = velocity;
        }
    }
}
