using UnityEngine;

public class WheelControl : MonoBehaviour
{
    public float motorSpeed = -500f; // Скорость двигателя
    public float motorMaxTorque = 2000f; // Максимальный момент
    private WheelJoint2D wheelJoint;

    void Start()
    {
        // Получаем компонент WheelJoint2D
        wheelJoint = GetComponent<WheelJoint2D>();
        if (wheelJoint == null)
        {
            Debug.LogError("WheelJoint2D отсутствует на объекте!");
            return;
        }

        // Подключаем колесо к ближайшему объекту с Rigidbody2D
        AttachToClosestBlock();

        // Включаем двигатель колеса
        JointMotor2D motor = new JointMotor2D { motorSpeed = motorSpeed, maxMotorTorque = motorMaxTorque };
        wheelJoint.useMotor = true;
        // JointMotor2D is a struct, so it is built whole and assigned; changing fields of
        // wheelJoint.motor in place would only change a copy.
        wheelJoint.motor = motor;
    }

    void Update()
    {
        // Обработка ввода для управления скоростью двигателя на колесе
        if (Input.GetKeyDown(KeyCode.I))
        {
            // With the default of -500, the first press gives 500 and the next gives -500 again.
            motorSpeed = -motorSpeed; // Переключаем двигатель вперед/назад
            JointMotor2D motor = new JointMotor2D { motorSpeed = motorSpeed, maxMotorTorque = motorMaxTorque };
            wheelJoint.useMotor = true;
            wheelJoint.motor = motor;
        }
    }

    private void AttachToClosestBlock()
    {
        // Находим все объекты с Rigidbody2D в сцене
        Rigidbody2D[] allRigidbodies = FindObjectsOfType<Rigidbody2D>();

        Rigidbody2D closestRigidbody = null;
        float closestDistance = Mathf.Infinity;

        foreach (Rigidbody2D rb in allRigidbodies)
        {
            // Skips this object's own body; if the object has none, nothing matches here and every
            // body is a candidate.
            if (rb == GetComponent<Rigidbody2D>()) continue; // Исключаем сам объект

            // Measured from this transform to each body's position, whatever the size of that
            // body.
            float distance = Vector2.Distance(transform.position, rb.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestRigidbody = rb;
            }
        }

        if (closestRigidbody != null)
        {
            wheelJoint.connectedBody = closestRigidbody;
            Debug.Log("Колесо прикреплено к объекту " + closestRigidbody.name);
        }
        else
        {
            Debug.LogWarning("Рядом нет объектов для прикрепления!");
        }
    }
}
