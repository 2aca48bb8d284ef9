/*
 * Loads a creature prefab and three lists of sound clips from an asset bundle at load time, spawns
 * one instance and keeps it hidden while mainscript.M.kozlampakSwitchedOn is off. Update watches
 * that flag every frame. When it turns on, the creature appears 30 to 69 units from the player,
 * the night is counted and a 60-second window opens. When it turns off, the creature is hidden
 * again. On every third night the creature chases the player during that window and flees
 * afterwards; on other nights it only flees once the player comes within 30 units. All animation
 * speed changes go through blendToAnimFloat, which moves the Animator float a small step each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using TLDLoader;
using System.Linq;

namespace Ixvino
{
    public class Ixvino : Mod
    {
        public override string ID { get { return "MutantMonster"; } }
        public override string Name { get { return "Mutant Monster Mod"; } }
        public override string Author { get { return "Sam Doe"; } }
        public override string Version { get { return "1.0"; } }

        public override bool UseAssetsFolder => true;

        /// <summary>
        /// Assets load only when the bundle or prefab is null, so a repeat call just spawns another
        /// instance. The loops fetch clips g1 to g21, v1 to v4 and s1 to s5.
        /// </summary>
        public void init()
        {
            if (yourbundle == null || monster == null)
            {
                player = mainscript.M.player.gameObject;
                yourbundle = LoadAssets.LoadBundle(this, "mutant.unity3d");
                monster = yourbundle.LoadAsset("monster.prefab") as GameObject;

                for (int i = 1; i < 22; i++)
                {
                    randomGrowls.Add(yourbundle.LoadAsset(string.Format("g{0}", i)) as AudioClip);
                }
                for (int i = 1; i < 5; i++)
                {
                    randomVictory.Add(yourbundle.LoadAsset(string.Format("v{0}", i)) as AudioClip);
                }
                for (int i = 1; i < 6; i++)
                {
                    spawnNoises.Add(yourbundle.LoadAsset(string.Format("s{0}", i)) as AudioClip);
                }
            }

            SpawnMonster();
        }

        private void SpawnMonster()
        {
            monsterInstance = Object.Instantiate(monster);
            // Integer Random.Range excludes its maximum, so each horizontal offset is 30 to 69
            // units, and the creature starts 10 units above the player.
            monsterInstance.transform.position = player.transform.position + new Vector3(Random.Range(30, 70), 10, Random.Range(30, 70));
            monsterAnim = monsterInstance.transform.GetComponent<Animator>();
            monsterAudioSource = monsterInstance.transform.GetComponent<AudioSource>();
            // While the flag is off the instance stays inactive, and Update shows it on the flag's
            // next rising edge.
            if (!mainscript.M.kozlampakSwitchedOn)
            {
                monsterInstance.SetActive(false);
            }
        }

        /// <summary>
        /// Runs every frame during the hunt window. Clearing the parent keeps the position changes
        /// below in world space.
        /// </summary>
        private void RunTowardsPlayer()
        {
            monsterInstance.transform.parent = null;
            float distance = Vector3.Distance(player.transform.position, monsterInstance.transform.position);
            // rotation
            monsterInstance.transform.LookAt(player.transform);
            // Keeping only the yaw stops the creature from tilting when the player is above or
            // below it.
            Vector3 euler = monsterInstance.transform.rotation.eulerAngles;
            euler.x = 0;
            euler.z = 0;
            monsterInstance.transform.rotation = Quaternion.Euler(euler);

            // A growl plays only when no clip is playing and the timer has passed. The next growl
            // is 10 to 14 seconds later, and an empty clip list would make the index throw.
            if (!monsterAudioSource.isPlaying && Time.time > randomGrowlTime)
            {
                randomGrowlTime = Time.time + Random.Range(10, 15);
                monsterAudioSource.clip = randomGrowls[Random.Range(0, randomGrowls.Count)];
                monsterAudioSource.Play();
            }

            // On foot the creature chases at 6.9 units per second until it is within 1 unit. While
            // the player drives, the next condition is true at any distance. Above 3 units the
            // creature chases at 10.5 units per second, and from 3 to 3.2 units it both chases and
            // flings the car.
            if (distance > 1f && player.GetComponent<fpscontroller>().Bdriving == false)
            {
                blendToAnimFloat("Forward", 2f);
                monsterInstance.transform.position = Vector3.MoveTowards(monsterInstance.transform.position, player.transform.position, speed * 2.3f * Time.deltaTime);
            }
            else if ((distance > 3 && player.GetComponent<fpscontroller>().Bdriving == true) || (distance <= 3.2 && player.GetComponent<fpscontroller>().Bdriving == true))
            {
                if (distance > 3)
                {
                    blendToAnimFloat("Forward", 2f);
                    monsterInstance.transform.position = Vector3.MoveTowards(monsterInstance.transform.position, player.transform.position, speed * 3.5f * Time.deltaTime);
                }

                if (distance <= 3.2)
                {

                    carscript CS = mainscript.M.player.Car;
                    // Raising the angular velocity cap lets the added torque spin the car past the
                    // Rigidbody's usual limit.
                    CS.RB.maxAngularVelocity = 100f;
                    Vector3 car = CS.transform.position;
                    // The force points from the car toward a spot 30 units ahead of the camera.
                    // Multiplying by mass gives the same push for any car weight. The push repeats
                    // every frame within 3.2 units, so Attack's trigger is also set every frame.
                    CS.RB.AddForce(((mainscript.M.player.Cam.transform.position + mainscript.M.player.Cam.transform.forward * 30) - car) * Time.deltaTime * 100 * CS.RB.mass);
                    CS.RB.AddRelativeTorque(((mainscript.M.player.Cam.transform.position + mainscript.M.player.Cam.transform.forward) - car) * Time.deltaTime * 100 * CS.RB.mass);
                    Attack();
                }
            }
            else if (distance <= 2)
            {
                // This branch is reached only on foot within 1 unit, because the first branch
                // takes any larger distance. The ended flag makes the kill run once, and nothing
                // clears it.
                blendToAnimFloat("Forward", 0f);
                if (!ended)
                {
                    // end
                    ended = true;
                    Attack();
                    monsterAudioSource.clip = randomVictory[Random.Range(0, randomVictory.Count)];
                    monsterAudioSource.Play();
                    mainscript.M.player.Fart();
                    mainscript.M.player.Death();
                }
            }
        }

        /// <summary>
        /// Runs on watch nights and after the hunt window ends.
        /// </summary>
        private void RunAwayFromPlayer()
        {
            monsterInstance.transform.parent = null;
            float distance = Vector3.Distance(player.transform.position, monsterInstance.transform.position);

            if (!monsterAudioSource.isPlaying && Time.time > randomGrowlTime)
            {
                // The creature turns to face the player only on the frame a growl starts.
                monsterInstance.transform.LookAt(player.transform);
                Vector3 euler = monsterInstance.transform.rotation.eulerAngles;
                euler.x = 0;
                euler.z = 0;
                monsterInstance.transform.rotation = Quaternion.Euler(euler);

                randomGrowlTime = Time.time + Random.Range(10, 15);
                monsterAudioSource.clip = randomGrowls[Random.Range(0, randomGrowls.Count)];
                monsterAudioSource.Play();
            }

            // The close flag latches once the player is within 30 units and stays set until Update
            // clears it at the end of the night.
            if (!close && distance < 30)
            {
                close = true;
            }

            if (close)
            {
                // rotation
                monsterInstance.transform.LookAt(player.transform);
                monsterInstance.transform.Rotate(0f, 180f, 0f);
                // After the 180-degree turn, the local-space Translate moves the creature one unit
                // away from the player per call, regardless of frame time. The MoveTowards below
                // pulls it back only 2.4 units per second, so at 60 frames per second the net
                // retreat is about 0.96 units a frame.
                monsterInstance.transform.Translate(Vector3.forward);
                Vector3 euler = monsterInstance.transform.rotation.eulerAngles;
                euler.x = 0;
                euler.z = 0;
                monsterInstance.transform.rotation = Quaternion.Euler(euler);

                blendToAnimFloat("Forward", 2f);
                monsterInstance.transform.position = Vector3.MoveTowards(monsterInstance.transform.position, player.transform.position, speed * 0.8f * Time.deltaTime);
            }
            else 
            {
                blendToAnimFloat("Forward", 0f); // idle
            }

        }

        public float idlePause { get; private set; }
        private AssetBundle yourbundle = null;
        private GameObject monster = null;
        private GameObject player = null;
        private float speed = 3f;

        private GameObject monsterInstance;
        private AudioSource monsterAudioSource;
        private Animator monsterAnim;
        private List<AudioClip> randomGrowls = new List<AudioClip>();
        private List<AudioClip> randomVictory = new List<AudioClip>();
        private List<AudioClip> spawnNoises = new List<AudioClip>();

        /// <summary>
        /// Counts the rising edges of the flag and picks hunt nights.
        /// </summary>
        private int daysPast = 0;
        private bool isNight = false;
        /// <summary>
        /// Earliest Time.time at which the next growl may start.
        /// </summary>
        private float randomGrowlTime;
        private float altitude = -1;
        private bool ended;
        private bool close;
        /// <summary>
        /// Absolute Time.time when the current night's hunt window closes.
        /// </summary>
        private float attackDurationTimer;
        

        public override void OnLoad()
        {
            init();
        }

        public override void Update()
        {
            // Reassigned every frame, so the distance checks always use the current player object.
            player = mainscript.M.player.gameObject;
            if (mainscript.M.kozlampakSwitchedOn)
            {
                // isNight makes this block run once per rising edge of the flag, not every frame.
                if (!isNight)
                {
                    monsterInstance.SetActive(true);
                    isNight = true;
                    daysPast++;
                    monsterInstance.transform.position = player.transform.position + new Vector3(Random.Range(30, 70), 10, Random.Range(30, 70));
                    attackDurationTimer = Time.time + 60;
                    monsterAudioSource.clip = randomGrowls[Random.Range(0, randomGrowls.Count)];
                    monsterAudioSource.Play();
                }
            }
            else
            {
                // Resetting close makes the creature idle again the next night until the player
                // comes within 30 units.
                if (isNight)
                {
                    monsterInstance.SetActive(false);
                    isNight = false;
                    monster = null;
                    close = false;
                }
            }

            // A hidden creature does nothing until the flag shows it again.
            if (monsterInstance != null && monsterInstance.activeSelf)
            {
                // Nights 3, 6 and 9 are hunts; nights 1, 2, 4 and 5 are watch-only.
                if (daysPast % 3 == 0)
                {
                    if (Time.time > attackDurationTimer)
                    {
                        RunAwayFromPlayer();
                    }
                    else
                    {
                        RunTowardsPlayer();
                    }
                }
                else
                {
                    // watch only mode.
                    RunAwayFromPlayer();
                }
            }
        }

        /// <summary>
        /// Steps the float by 0.1 per call toward the target and leaves gaps of 0.1 or less alone,
        /// which stops it flipping back and forth. Going from 0 to 2 takes 20 calls. At 1.95 toward
        /// 2, dif is -0.05, so nothing changes.
        /// </summary>
        public void blendToAnimFloat(string floatName, float target)
        {
            float current = monsterAnim.GetFloat(floatName);
            float dif = current - target;
            if (dif > 0.1f || dif < -0.1f)
            {
                if (current > target)
                {
                    monsterAnim.SetFloat(floatName, current - 0.1f);
                }
                else if (current < target)
                {
                    monsterAnim.SetFloat(floatName, current + 0.1f);
                }
            }
        }

        private void Attack()
        {
            // Both the car-fling path and the kill path set this trigger.
            monsterAnim.SetTrigger("Hi");
        }
    }
}
