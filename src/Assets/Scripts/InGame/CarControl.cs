/*
 * Moves a car along X while the run is on, at a speed setPos draws, and destroys it once it falls
 * behind the user.
 */
using UnityEngine;

public class CarControl : MonoBehaviour
{
    float fl_CarSpeed;

    void FixedUpdate()
    {
        if (GoToWorkManager.bl_Run)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + fl_CarSpeed * Time.fixedDeltaTime, transform.localPosition.y, transform.localPosition.z);

            //유저 뒤로 지나간 차는 제거
            if (transform.localPosition.x < GoToWorkManager.userControl.transform.localPosition.x - 40)
            {
                // setPos spawns it 40 ahead, so it lives about 80 units of relative travel.
                Destroy(gameObject);
            }
        }
    }

    //차는 유저 앞에서 나타나 반대 방향으로 달린다 (작은 차가 더 빠르다)
    public void setPos(bool bl_SmallCar)
    {
        // Negative speeds run the car against the user: a small car 15 to 25 units a second, a
        // large one 8 to 12.
        fl_CarSpeed = bl_SmallCar ? -Random.Range(15f, 25f) : -Random.Range(8f, 12f);

        transform.localPosition = new Vector3(GoToWorkManager.userControl.transform.localPosition.x + 40, transform.localPosition.y, transform.localPosition.z);
    }
}
