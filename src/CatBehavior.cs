/*
 * Drives a cat each physics step in three stages: UpdateState picks Roaming or Following from the
 * distance flags, PerformStateAction walks toward a random point or toward m_target, and
 * CheckDistance then recomputes those flags. While following, the cat counts as a follower in
 * ScoreManager, and the m_isFollowing flag makes each switch in or out change that count once and
 * publish the new total on the event bus. Death deactivates the cat after spawning an explosion,
 * and ResetCat brings it back at a given position.
 */
using UnityEngine;
using GARTADOR;
using GARTADOR.Cat;


public class CatBehavior : MonoBehaviour
{
    [SerializeField] ExplodingBodyParts _explosionPrefab;
    [SerializeField] float m_stopRadius = 5f;
    [SerializeField] float m_roamRadius = 20f;
    [SerializeField] float m_roamRate = 5f;
    [SerializeField] HealthController m_healthController;
    [SerializeField] BirdAnimationController m_animationController;
    [SerializeField] CharacterStats m_CatStats;
    [SerializeField] Transform m_target;
    [SerializeField] GameEventMessageBus m_eventBus;

    enum CatState 
    {
        Roaming,
        Following,
    }

    Rigidbody m_rigidbody;

    float m_speed = 5f;
    float m_slowRadius = 10f;
    [SerializeField] float m_followRadius = 20f;

    Vector3 m_randomPoint = Vector3.zero;
    bool m_withinFollowRadius = false;
    bool m_withinSlowRadius = false;
    bool m_withinStopRadius = false;
    bool m_isMoving = false;
    bool m_isFollowing = false;

    CatState m_currentState = CatState.Roaming;

    void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        // The slow band always reaches 10 units past the stop radius; with the default stop radius
        // of 5 it ends at 15.
        m_slowRadius = m_stopRadius + 10f;
        m_speed = m_CatStats.MovementSpeed;
        m_randomPoint = ChooseRandomPoint();
        m_healthController.OnDeath += OnDeath;
    }

    private void Start()
    {
        if (CatManager.Instance)
        {
            CatManager.Instance.RegisterCat(this);
        }
        m_animationController.SetIsMoving(true);
    }

    public void ResetCat(Vector3 position)
    {
        gameObject.SetActive(true);
        transform.position = position;
        m_healthController.Reset();
        m_currentState = CatState.Roaming;
        // The distance flags belong to the old position; cleared, a following cat first leaves the
        // follower count and then rejoins it from where it now stands.
        m_withinFollowRadius = false;
        m_slowRadius = m_stopRadius + 10f;
        m_speed = m_CatStats.MovementSpeed;
        m_randomPoint = ChooseRandomPoint();
    }

    void FixedUpdate()
    {
        UpdateState();
        PerformStateAction();
        // CheckDistance runs last, so the flags the next step reads describe where this step left
        // the cat.
        CheckDistance();
    }

    void UpdateState()
    {
        if (m_currentState == CatState.Roaming)
        {
            if (m_withinFollowRadius)
            {
                m_currentState = CatState.Following;
            }
            else if (Time.fixedTime >= m_roamRate)
            {
                // m_roamRate serves as the time of the next wander target: once the clock passes
                // its configured value, each new point pushes it 3 to 7 seconds ahead.
                m_randomPoint = ChooseRandomPoint();
                m_roamRate = Time.time + UnityEngine.Random.Range(3f, 7f);
            }
        }
        else if (m_currentState == CatState.Following)
        {
            if (!m_withinFollowRadius)
            {
                m_currentState = CatState.Roaming;
            }
        }
    }

    void PerformStateAction()
    {
        if (m_currentState == CatState.Roaming)
        {
            Roam(m_randomPoint);

            // Leaving the Following state removes the cat from the follower count once, guarded by
            // m_isFollowing, and reports the new total.
            if (m_isFollowing)
            {
                m_isFollowing = false;
                ScoreManager.Instance.DecreaseFollowerCount();
                m_eventBus.CatAdopted(ScoreManager.Instance.Followercount);
            }
        }
        else if (m_currentState == CatState.Following)
        {
            MoveToTarget();

            if (!m_isFollowing)
            {
                m_isFollowing = true;
                ScoreManager.Instance.IncreaseFollowerCount();
                m_eventBus.CatAdopted(ScoreManager.Instance.Followercount);
            }
        }
    }

    void MoveToTarget()
    {
        // The cat holds still inside the stop radius or outside the follow radius, switching the
        // animation off only once.
        if (m_withinStopRadius || !m_withinFollowRadius)
        {
            if (m_isMoving)
            {
                SetIsMoving(false);
            }
            return;
        }

        if (!m_isMoving)
        {
            SetIsMoving(true);
        }

        Vector3 currentPosition = transform.position;
        Vector3 targetPosition = m_target.position;
        Vector3 directionToTarget = (targetPosition - currentPosition).normalized;

        if (m_withinSlowRadius)
        {
            float distance = (targetPosition - currentPosition).magnitude;
            // In the slow band speed scales with distance over m_slowRadius: at speed 5 and slow
            // radius 15, a cat 10 units away moves at about 3.3 units per second, and about 1.7 at
            // the stop radius of 5.
            m_rigidbody.MovePosition(currentPosition + directionToTarget * (m_speed * (distance / m_slowRadius) * Time.fixedDeltaTime));
        }
        else
        {
            m_rigidbody.MovePosition(currentPosition + directionToTarget * (m_speed * Time.fixedDeltaTime));
        }

        // Flattening the direction limits the rotation to a turn around the vertical axis,
        // whatever the height difference.
        directionToTarget.y = 0f;
        Quaternion lookRotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
        m_rigidbody.MoveRotation(lookRotation);
    }

    void Roam(Vector3 destination)
    {
        // Coming within 0.1 units of the point counts as arrival; the cat then idles until a new
        // point is chosen.
        if (Vector3.Distance(transform.position, destination) < 0.1f)
        {
            if (m_isMoving)
            {
                SetIsMoving(false);
            }
            return;
        }

        if (!m_isMoving)
        {
            SetIsMoving(true);
        }

        //If we use the "rb.position", the cat preappears at the end of every round
        Vector3 directionToTarget = (destination - transform.position).normalized; 
        directionToTarget.y = 0f;
        Quaternion directionRotationTarget = Quaternion.LookRotation(directionToTarget, Vector3.up);
        m_rigidbody.MoveRotation(directionRotationTarget);

        m_rigidbody.MovePosition(transform.position + directionToTarget * (m_speed * Time.fixedDeltaTime)); 
    }

    Vector3 ChooseRandomPoint()
    {
        // The sphere offset with its height removed gives a point up to m_roamRadius away on the
        // horizontal plane around the current position.
        Vector3 random = Random.insideUnitSphere * m_roamRadius;
        random.y = 0;
        return transform.position + random;
    }

    void CheckDistance()
    {
        Vector3 position = transform.position;
        Vector3 toTarget = m_target.position - position;

        float distanceToTarget = toTarget.magnitude;
        m_withinFollowRadius = distanceToTarget <= m_followRadius;
        m_withinSlowRadius = distanceToTarget <= m_slowRadius;
        m_withinStopRadius = distanceToTarget <= m_stopRadius;
    }

    void SetIsMoving(bool isMoving)
    {
        m_isMoving = isMoving;
        m_animationController.SetIsMoving(m_isMoving);
    }

    void OnDeath() {
        var scoreManager = ScoreManager.Instance;
        scoreManager.IncrementCatDeathCount();
        m_eventBus.CatDeath(scoreManager.CatDeathCount);
        
        // A dying follower also leaves the follower count, so the total drops just as when it
        // stops following.
        if (m_isFollowing)
        {
            m_isFollowing = false;
            ScoreManager.Instance.DecreaseFollowerCount();
            m_eventBus.CatAdopted(ScoreManager.Instance.Followercount);
        }

        Instantiate(_explosionPrefab, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }
}
