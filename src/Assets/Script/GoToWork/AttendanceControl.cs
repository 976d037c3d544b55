using UnityEngine;

public class AttendanceControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Close() {
        Destroy(gameObject);
    }
}
