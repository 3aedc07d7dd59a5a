/*
 * Runs a step-by-step disassembly animation of a valve model in a Unity scene. StartButton_Click
 * sets stepRel to the first step and starts a blink of Pilot and Ssv. From then on, each frame
 * Update runs the branch for the current step: it moves parts by a small offset until one reaches
 * a set distance from a stored position, then places or hides tools, rewrites txtToolText and
 * moves stepRel on. Some steps wait for a click on a tool first, and a bool latch records that
 * click. Start stores starting positions in originPos, later steps store positions in localPos,
 * and ReStartButton_Click restores everything from originPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class MoveRBEMain : MonoBehaviour
{
    /// <summary>
    /// Tool models assigned in the Inspector. A step places a tool on or near the part it works on
    /// and shows it, and ReStartButton_Click hides all of them again.
    /// </summary>
    public GameObject smallhexa_v;
    public GameObject smallhexa_v2;
    public GameObject largehexa_h1;
    public GameObject largehexa_h2;
    public GameObject largehexa_v1;
    public GameObject largehexa_v2;
    public GameObject combiwrench_h1;
    public GameObject combiwrench_h2;
    public GameObject pipewrench_h;
    public GameObject pipewrench0;

    /// <summary>
    /// Scene parts found by name in Start. Update moves them and ReStartButton_Click returns them
    /// to their originPos entries.
    /// </summary>
    private GameObject _Pipe;
    private GameObject _MountBolt;
    private GameObject _MainVv;
    private GameObject _UpperHousing;
    private GameObject _HousingBolt;
    private GameObject _HousingNut;
    private GameObject _IndicatorBolt;
    private GameObject _IndicatorHousing;
    private GameObject _Indicator;
    private GameObject _FixScrews;
    private GameObject _DiaphAssem;
    private GameObject _DiskAssem;
    private GameObject _Projector_Diaph;
    private GameObject _Limitor_Diaph;
    private GameObject _FixedOrifice_Diaph;
    private GameObject _Guide_Diaph;
    private GameObject _FairingNut_Diaph;
    private GameObject _UprPlate_Diaph;
    private GameObject _Diaphragm;
    private GameObject _LwrPlate_Diaph;
    private GameObject _ThrustSpring;
    private GameObject _ThrustSpringSeat;
    private GameObject _DiskBolt;
    private GameObject _Disk;
    private GameObject _ShaftBolt;
    private GameObject _Shaft;
    private GameObject _DistributeBlock;
    private GameObject _FixScrew1;
    private GameObject _FixScrew2;
    private GameObject _FixScrew3;
    private GameObject _CenterPos;
    private GameObject _FixScrewWrenchPos;
    private GameObject _DiaphWrenchPos;
    private GameObject _DiaphWrenchPos0;

    /// <summary>
    /// Label that each step transition rewrites to name the next tool.
    /// </summary>
    public Text txtToolText;  //Next Tools Text


    /// <summary>
    /// Positions taken once in Start, keyed by object name. Steps that move a part from where it
    /// was loaded measure against these, and ReStartButton_Click reads every entry, so a name must
    /// be added here before either can read it.
    /// </summary>
    private Dictionary<string,Vector3> originPos = new Dictionary<string, Vector3>();
    /// <summary>
    /// Positions captured at the end of a step, used by later steps whose parts had already moved,
    /// so their travel counts from there rather than from originPos. The IndicatorBolt and
    /// DiaphAssem groups are added only when missing, so they survive a restart and later runs
    /// measure from the first run's captures; FixedOrifice_Diaph is overwritten each time.
    /// </summary>
    private Dictionary<string,Vector3> localPos = new Dictionary<string, Vector3>();
    
    /// <summary>
    /// Click latches, one per clickable step. Each one is set when that step's tool is clicked and
    /// then keeps the step's motion going every frame with no further clicks. Only
    /// ReStartButton_Click clears them.
    /// </summary>
    private bool bMountBolt = false;
    private bool bHousingNut = false;
    private bool bIndicatorBolt = false;
    private bool bFixScrew = false;
    private bool bFairingNut_Diaph = false;
    private bool bFixedOrifice = false;
    /// <summary>
    /// Rebuilt from the mouse position at the top of every Update; hit is filled only in the click
    /// branches.
    /// </summary>
    private Ray ray;
    private RaycastHit hit;
    private Animation anim;
    /// <summary>
    /// Unit vectors from the FixScrews position out to each screw, set in Start; the fixScrews step
    /// pushes each screw along its own vector. If a screw sat exactly on the FixScrews position,
    /// Normalize would give a zero vector and that screw would not move.
    /// </summary>
    private Vector3 dir1;
    private Vector3 dir2;
    private Vector3 dir3;
    /// <summary>
    /// Direction from CenterPos to the fixed orifice, computed when the upplate step ends and used
    /// to push the orifice outward.
    /// </summary>
    private Vector3 dir_fixorif;


    /// <summary>
    /// Steps of a run. Update tests them in one if/else chain, and the order actually taken is set
    /// by the stepRel assignment inside each branch, not by the order listed here.
    /// </summary>
    enum stateRel
    {
        mountBolt,
        mainVv,

        housNut,
        housBolt,
        upHous,
        indiBolt,
        indiHous,
        indicator,

        fixScrews,
        diaphassem,
        movediaphassem,
        diskassem,

        projector,
        limitor,
        fixedOrif,
        guide,
        fairnut,
        upplate,
        diaphragm,
        lwrplate,
        
        thrustSpr,
        thrustSprSeat,
        diskBolt,
        disk,
        shaftbolt,
        shaft,
        distriBlock,
        End
    }

    /// <summary>
    /// End is the idle state: no branch in Update matches it, so nothing moves until
    /// StartButton_Click sets mountBolt.
    /// </summary>
    private stateRel stepRel = stateRel.End;

    /// <summary>
    /// GameObject.Find returns only active objects and gives null otherwise, so every named part
    /// must exist and be active when the scene loads, or the originPos lines below throw. originPos
    /// uses Add, so these lines can run only once per instance.
    /// </summary>
    private void Start()
    {
        _Pipe = GameObject.Find("Pipe");
        _MainVv = GameObject.Find("MainVv");
        _MountBolt = GameObject.Find("MountBolt");
        _UpperHousing = GameObject.Find("UpperHousing");
        _HousingBolt = GameObject.Find("HousingBolt");
        _HousingNut = GameObject.Find("HousingNut");
        _IndicatorBolt = GameObject.Find("IndicatorBolt");
        _IndicatorHousing = GameObject.Find("IndicatorHousing");
        _Indicator = GameObject.Find("Indicator");
        _FixScrews = GameObject.Find("FixScrews");
        _FixScrew1 = GameObject.Find("FixScrew1");
        _FixScrew2 = GameObject.Find("FixScrew2");
        _FixScrew3 = GameObject.Find("FixScrew3");
        _DiaphAssem = GameObject.Find("DiaphAssem");
        _DiskAssem = GameObject.Find("DiskAssem");

        _Projector_Diaph = GameObject.Find("Projector_Diaph");
        _Limitor_Diaph = GameObject.Find("Limitor_Diaph");
        _FixedOrifice_Diaph = GameObject.Find("FixedOrifice_Diaph");
        _Guide_Diaph = GameObject.Find("Guide_Diaph");
        _FairingNut_Diaph = GameObject.Find("FairingNut_Diaph");
        _UprPlate_Diaph = GameObject.Find("UprPlate_Diaph");
        _Diaphragm = GameObject.Find("Diaphragm");
        _LwrPlate_Diaph = GameObject.Find("LwrPlate_Diaph");
        _ThrustSpring = GameObject.Find("ThrustSpring");
        _ThrustSpringSeat = GameObject.Find("ThrustSpringSeat");

        _DiskBolt = GameObject.Find("DiskBolt");
        _Disk = GameObject.Find("Disk");
        _ShaftBolt = GameObject.Find("ShaftBolt");
        _Shaft = GameObject.Find("Shaft");
        _DistributeBlock = GameObject.Find("DistributeBlock");
        
        _CenterPos = GameObject.Find("CenterPos");
        _FixScrewWrenchPos = GameObject.Find("FixScrewWrenchPos");
        _DiaphWrenchPos = GameObject.Find("DiaphWrenchPos");
        _DiaphWrenchPos0 = GameObject.Find("DiaphWrenchPos0");

        //각 부품의 원래 위치 저장
        originPos.Add("Pipe", _Pipe.transform.position);
        originPos.Add("MainVv", _MainVv.transform.position);
        originPos.Add("MountBolt", _MountBolt.transform.position);
        originPos.Add("UpperHousing", _UpperHousing.transform.position);
        originPos.Add("HousingBolt",_HousingBolt.transform.position);
        originPos.Add("HousingNut",_HousingNut.transform.position);
        originPos.Add("IndicatorBolt", _IndicatorBolt.transform.position);
        originPos.Add("IndicatorHousing", _IndicatorHousing.transform.position);
        originPos.Add("Indicator", _Indicator.transform.position);
        originPos.Add("FixScrews", _FixScrews.transform.position);
        originPos.Add("FixScrew1", _FixScrew1.transform.position);
        originPos.Add("FixScrew2", _FixScrew2.transform.position);
        originPos.Add("FixScrew3", _FixScrew3.transform.position);
        originPos.Add("DiaphAssem", _DiaphAssem.transform.position);
        originPos.Add("DiskAssem", _DiskAssem.transform.position);

        originPos.Add("Projector_Diaph", _Projector_Diaph.transform.position);
        originPos.Add("Limitor_Diaph", _Limitor_Diaph.transform.position);
        originPos.Add("FixedOrifice_Diaph", _FixedOrifice_Diaph.transform.position);
        originPos.Add("Guide_Diaph", _Guide_Diaph.transform.position);
        originPos.Add("FairingNut_Diaph", _FairingNut_Diaph.transform.position);
        originPos.Add("UprPlate_Diaph", _UprPlate_Diaph.transform.position);
        originPos.Add("Diaphragm", _Diaphragm.transform.position);
        originPos.Add("LwrPlate_Diaph", _LwrPlate_Diaph.transform.position);
        originPos.Add("ThrustSpring", _ThrustSpring.transform.position);
        originPos.Add("ThrustSpringSeat", _ThrustSpringSeat.transform.position);

        originPos.Add("DiskBolt", _DiskBolt.transform.position);
        originPos.Add("Disk", _Disk.transform.position);
        originPos.Add("ShaftBolt", _ShaftBolt.transform.position);
        originPos.Add("Shaft", _Shaft.transform.position);
        originPos.Add("DistributeBlock", _DistributeBlock.transform.position);
        

        //fixScrew들의 이동 방향 설정
        dir1 = _FixScrew1.transform.position - _FixScrews.transform.position;
        dir1.Normalize();
        dir2 = _FixScrew2.transform.position - _FixScrews.transform.position;
        dir2.Normalize();
        dir3 = _FixScrew3.transform.position - _FixScrews.transform.position;
        dir3.Normalize();

    }

    /// <summary>
    /// Public, so Inspector values replace these defaults. All motion is mSpeed units per second
    /// times a per-step factor, and every threshold is distance times a factor; with both at 0.05,
    /// a step with factor 1 and threshold 1 takes one second.
    /// </summary>
    public float mSpeed = 0.05f;
    public float distance = 0.05f;

    /// <summary>
    /// Only one branch runs per frame, so a step change takes effect on the next frame.
    /// </summary>
    void Update()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);



        if (stepRel == stateRel.mountBolt)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if(!bMountBolt)
                {
                    // A miss leaves hit without a collider, so only a click on this wrench counts.
                    Physics.Raycast(ray, out hit);


                    if (hit.collider != null && hit.collider.gameObject.name == "CombiWrench_H1")
                    {
                        anim = combiwrench_h1.GetComponent<Animation>();
                        anim.Play("CombiWrenchAni_H");

                        bMountBolt = true;
                    }

                }


                

            }


            if (bMountBolt)
            {
                // The wrench moves with the bolt so it stays on it. With the defaults this is
                // 0.005 units per second against a threshold of 0.015, about three seconds.
                Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

                combiwrench_h1.transform.position += mDir*0.1f;
                _MountBolt.transform.position += mDir*0.1f;

                if (Vector3.Distance(_MountBolt.transform.position, originPos["MountBolt"]) >= 0.3f * distance)
                {
                    stepRel = stateRel.mainVv;
                    combiwrench_h1.SetActive(false);
                }

            }

        }

        else if (stepRel == stateRel.mainVv)
        {
            // This step moves Pipe downward, not MainVv, and needs no click: 0.05 per second
            // against 0.05, about one second.
            Vector3 fDir = new Vector3(0, -mSpeed * Time.deltaTime, 0);

            _Pipe.transform.position += fDir;

            //밸브 본체 제거가 끝나면
            if (Vector3.Distance(_Pipe.transform.position, originPos["Pipe"]) >= distance)
            {
                stepRel = stateRel.housNut;
                _Pipe.SetActive(false);

                // Both combination wrenches go onto the nut and the bolt, but in housNut only
                // CombiWrench_H1 reacts to a click and moves; h2 just stays in place until both
                // are hidden.
                combiwrench_h1.transform.position = _HousingNut.transform.position;
                combiwrench_h2.transform.position = _HousingBolt.transform.position;
                combiwrench_h1.SetActive(true);
                combiwrench_h2.SetActive(true);

                //Next Tools
                txtToolText.text = "";
                txtToolText.text = "Next tools to use : 콤비 렌치(다이어프램 분해점검)";
            }
        }


        else if(stepRel == stateRel.housNut)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if(!bHousingNut)
                {
                    Physics.Raycast(ray, out hit);

                    if (hit.collider != null && hit.collider.gameObject.name == "CombiWrench_H1")
                    {
                        anim = combiwrench_h1.GetComponent<Animation>();
                        anim.Play("CombiWrenchAni_H");

                        bHousingNut = true;
                    }

                }
                

            }


            if (bHousingNut)
            {
                // Factor 0.5 gives 0.025 per second; the threshold of 2 × 0.05 = 0.1 takes about
                // four seconds.
                Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

                combiwrench_h1.transform.position += mDir * 0.5f;
                _HousingNut.transform.position += mDir * 0.5f;


                if (Vector3.Distance(_HousingNut.transform.position, originPos["HousingNut"]) >= 2f * distance)
                {
                    stepRel = stateRel.housBolt;
                    combiwrench_h1.SetActive(false);
                    combiwrench_h2.SetActive(false);
                }

            }
        }

        else if(stepRel == stateRel.housBolt)
        {
            // Runs right after the nut step with no click, dropping the bolt 0.05 in about one
            // second.
            Vector3 mDir = new Vector3(0, -mSpeed * Time.deltaTime, 0);

            _HousingBolt.transform.position += mDir;


            if (Vector3.Distance(_HousingBolt.transform.position, originPos["HousingBolt"]) >= distance)
            {
                stepRel = stateRel.upHous;
            }
        }

        else if(stepRel == stateRel.upHous)
        {
            // These four parts share one offset so they lift as a block; Indicator stays put until
            // the indicator step. The 7 × 0.05 = 0.35 threshold takes about seven seconds.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _HousingNut.transform.position += mDir;
            _UpperHousing.transform.position += mDir;
            _IndicatorBolt.transform.position += mDir;
            _IndicatorHousing.transform.position += mDir;

            //다이어프램 조립체 보이는 거리까지 이동했으면
            if (Vector3.Distance(_UpperHousing.transform.position, originPos["UpperHousing"]) >= 7f * distance)
            {
                stepRel = stateRel.indiBolt;

                //localPos 저장
                if (!localPos.ContainsKey("IndicatorBolt"))
                {
                    // Stores the lifted positions, because indiBolt and indiHous measure travel
                    // from here, not from where the parts were loaded.
                    localPos.Add("IndicatorBolt", _IndicatorBolt.transform.position);
                    localPos.Add("IndicatorHousing", _IndicatorHousing.transform.position);
                }

                //Next Tool 관련
                largehexa_v2.transform.position = _IndicatorBolt.transform.position;
                largehexa_v2.SetActive(true);

                //Next Tools
                txtToolText.text = "";
                txtToolText.text = "Next tools to use : 육각 렌치(유량지시계 분해점검)";
            }
        }

        else if (stepRel == stateRel.indiBolt)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if(!bIndicatorBolt)
                {
                    Physics.Raycast(ray, out hit);

                    if (hit.collider != null && hit.collider.gameObject.name == "LargeHexa_V2")
                    {
                        anim = largehexa_v2.GetComponent<Animation>();
                        anim.Play("HexaWrenchAni_H");

                        bIndicatorBolt = true;
                    }

                }
                
            }


            if (bIndicatorBolt)
            {
                // The wrench and bolt drop together; 2.5 × 0.05 = 0.125 from the captured position
                // takes about 2.5 seconds.
                Vector3 mDir = new Vector3(0, -mSpeed * Time.deltaTime, 0);

                largehexa_v2.transform.position += mDir;
                _IndicatorBolt.transform.position += mDir;


                if (Vector3.Distance(_IndicatorBolt.transform.position, localPos["IndicatorBolt"]) >= 2.5f * distance)
                {
                    stepRel = stateRel.indiHous;
                    largehexa_v2.SetActive(false);
                }

            }
        }

        else if (stepRel == stateRel.indiHous)
        {
            // Runs without a click; 1.5 × 0.05 = 0.075 upward takes about 1.5 seconds.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _IndicatorHousing.transform.position += mDir;


            if (Vector3.Distance(_IndicatorHousing.transform.position, localPos["IndicatorHousing"]) >= 1.5f * distance)
            {
                stepRel = stateRel.indicator;
            }
        }

        else if (stepRel == stateRel.indicator)
        {
            // Lifts Indicator together with everything already above it so the stack stays
            // aligned. Indicator had not moved before this, so its travel is measured against
            // originPos, about one second.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _UpperHousing.transform.position += mDir;
            _HousingNut.transform.position += mDir;
            _IndicatorBolt.transform.position += mDir;
            _IndicatorHousing.transform.position += mDir;
            _Indicator.transform.position += mDir;

            if (Vector3.Distance(_Indicator.transform.position, originPos["Indicator"]) >= distance)
            {
                stepRel = stateRel.fixScrews;

                //Next Tool 관련
                smallhexa_v.transform.position = _FixScrewWrenchPos.transform.position;
                smallhexa_v.SetActive(true);

                //Next Tools
                txtToolText.text = "";
                txtToolText.text = "Next tools to use : 육각 렌치(축 고정 볼트 해제, 주의 디스크 돌출)";
            }

        }

        else if(stepRel == stateRel.fixScrews)
        {

            if (Input.GetMouseButtonDown(0))
            {
                if(!bFixScrew)
                {
                    Physics.Raycast(ray, out hit);

                    if (hit.collider != null && hit.collider.gameObject.name == "SmallHexa_V")
                    {
                        anim = smallhexa_v.GetComponent<Animation>();
                        anim.Play("HexaWrenchAni_V");

                        bFixScrew = true;
                    }

                }
                
            }
            if (bFixScrew)
            {
                // The wrench follows screw 3's direction. All screws move at the same rate, but
                // only screw 3 is checked against the threshold: 0.05 in about one second.
                smallhexa_v.transform.position += dir3 * mSpeed * Time.deltaTime;

                _FixScrew1.transform.position += dir1 * mSpeed * Time.deltaTime;
                _FixScrew2.transform.position += dir2 * mSpeed * Time.deltaTime;
                _FixScrew3.transform.position += dir3 * mSpeed * Time.deltaTime;


                if (Vector3.Distance(_FixScrew3.transform.position, originPos["FixScrew3"]) >= distance)
                {
                    stepRel = stateRel.diaphassem;

                    smallhexa_v.SetActive(false);
                }

            }


        }

        else if (stepRel == stateRel.diaphassem)
        {
            // Raises the diaphragm assembly along with every part already lifted above it, plus
            // FixScrews; 2 × 0.05 = 0.1 takes about two seconds.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _UpperHousing.transform.position += mDir;
            _HousingNut.transform.position += mDir;
            _IndicatorBolt.transform.position += mDir;
            _IndicatorHousing.transform.position += mDir;
            _Indicator.transform.position += mDir;
            _FixScrews.transform.position += mDir;

            _DiaphAssem.transform.position += mDir;

            if (Vector3.Distance(_DiaphAssem.transform.position, originPos["DiaphAssem"]) >= 2f * distance)
            {
                stepRel = stateRel.diskassem;
            }
        }

        else if (stepRel == stateRel.diskassem)
        {
            // Drops the disk assembly 3 × 0.05 = 0.15 in about three seconds, then hands control
            // to movediaphassem.
            Vector3 mDir = new Vector3(0, -mSpeed * Time.deltaTime, 0);

            _DiskAssem.transform.position += mDir;


            if (Vector3.Distance(_DiskAssem.transform.position, originPos["DiskAssem"]) >= 3f * distance)
            {
                stepRel = stateRel.movediaphassem;
            }
        }

        else if (stepRel == stateRel.movediaphassem)
        {
            // Slides the assembly along z at 0.15 per second. The distance is measured from
            // originPos, and the assembly already sits 0.1 above it, so it must cover about 0.49
            // along z before sqrt(0.1² + 0.49²) reaches 0.5, roughly 3.3 seconds.
            Vector3 mDir = new Vector3(0, 0, mSpeed * Time.deltaTime);

            _DiaphAssem.transform.position += mDir*3f;


            if (Vector3.Distance(_DiaphAssem.transform.position, originPos["DiaphAssem"]) >= 10f * distance)
            {
                stepRel = stateRel.projector;

                //localPos 저장
                if (!localPos.ContainsKey("DiaphAssem"))
                {
                    // Captures the diaphragm parts after the sideways move, since each later step
                    // measures from these points.
                    localPos.Add("DiaphAssem", _DiaphAssem.transform.position);
                    localPos.Add("Projector_Diaph", _Projector_Diaph.transform.position);
                    localPos.Add("Limitor_Diaph", _Limitor_Diaph.transform.position);
                    localPos.Add("Guide_Diaph", _Guide_Diaph.transform.position);
                    localPos.Add("FairingNut_Diaph", _FairingNut_Diaph.transform.position);
                    localPos.Add("UprPlate_Diaph", _UprPlate_Diaph.transform.position);
                    localPos.Add("Diaphragm", _Diaphragm.transform.position);
                    localPos.Add("LwrPlate_Diaph", _LwrPlate_Diaph.transform.position);
                }
            }
        }

        else if (stepRel == stateRel.projector)
        {
            // The projector rises 0.05 from its captured position in about one second.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _Projector_Diaph.transform.position += mDir;


            if (Vector3.Distance(_Projector_Diaph.transform.position, localPos["Projector_Diaph"]) >= distance)
            {
                stepRel = stateRel.limitor;
            }
        }

        else if (stepRel == stateRel.limitor)
        {
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            // The projector moves again so it stays on top of the limitor while the limitor rises;
            // this takes about one second.
            _Projector_Diaph.transform.position += mDir;
            _Limitor_Diaph.transform.position += mDir;


            if (Vector3.Distance(_Limitor_Diaph.transform.position, localPos["Limitor_Diaph"]) >= distance)
            {
                // The enum lists guide before fairnut, but control goes limitor, fairnut, guide,
                // upplate, fixedOrif.
                stepRel = stateRel.fairnut;

                //Next Tool 관련
                pipewrench_h.transform.position = _DiaphWrenchPos.transform.position;
                pipewrench0.transform.position = _DiaphWrenchPos0.transform.position;
                pipewrench0.SetActive(true);
                pipewrench_h.SetActive(true);

                //Next Tools
                txtToolText.text = "";
                txtToolText.text = "Next tools to use : 파이프 렌치(다이어프램 어셈블리 분해)";
            }
        }

        else if (stepRel == stateRel.fairnut)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if(!bFairingNut_Diaph)
                {
                    Physics.Raycast(ray, out hit);

                    if (hit.collider != null && hit.collider.gameObject.name == "PipeWrench_H")
                    {
                        anim = pipewrench_h.GetComponent<Animation>();
                        anim.Play("PipeWrenchAni_H");

                        bFairingNut_Diaph = true;
                    }

                }
                
            }

            if (bFairingNut_Diaph)
            {
                // pipewrench0 and the fairing nut drop together; 2 × 0.05 = 0.1 takes about two
                // seconds.
                Vector3 mDir = new Vector3(0, -mSpeed * Time.deltaTime, 0);

                pipewrench0.transform.position += mDir;
                _FairingNut_Diaph.transform.position += mDir;

                if (Vector3.Distance(_FairingNut_Diaph.transform.position, localPos["FairingNut_Diaph"]) >= distance*2f)
                {
                    stepRel = stateRel.guide;

                    pipewrench_h.SetActive(false);
                    pipewrench0.SetActive(false);
                }
            }
            
        }

        else if (stepRel == stateRel.guide)
        {
            // The guide lifts the parts above it, including the fixed orifice, which rides along;
            // about one second.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _Projector_Diaph.transform.position += mDir;
            _Limitor_Diaph.transform.position += mDir;
            _FixedOrifice_Diaph.transform.position += mDir;

            _Guide_Diaph.transform.position += mDir;
            
            
            if (Vector3.Distance(_Guide_Diaph.transform.position, localPos["Guide_Diaph"]) >= distance)
            {
                stepRel = stateRel.upplate;
            }
        }

        else if (stepRel == stateRel.upplate)
        {
            // The upper stack rises while the fairing nut and lower plate fall by the same offset,
            // so the plates separate at 0.1 per second. The upper plate reaches 0.1 from its
            // captured position in about one second.
            Vector3 mDir = new Vector3(0, mSpeed * Time.deltaTime, 0);

            _Projector_Diaph.transform.position += mDir;
            _Limitor_Diaph.transform.position += mDir;
            _FixedOrifice_Diaph.transform.position += mDir;

            

            _Guide_Diaph.transform.position += mDir;
            _UprPlate_Diaph.transform.position += mDir;

            _FairingNut_Diaph.transform.position -= mDir;
            _LwrPlate_Diaph.transform.position -= mDir;

            if (Vector3.Distance(_UprPlate_Diaph.transform.position, localPos["UprPlate_Diaph"]) >= distance*2f)
            {
                stepRel = stateRel.fixedOrif;

                //fixedOrif 움직임 방향 설정
                dir_fixorif = _FixedOrifice_Diaph.transform.position - _CenterPos.transform.position;
                dir_fixorif.Normalize();

                localPos["FixedOrifice_Diaph"] = _FixedOrifice_Diaph.transform.position;  //fix 오리피스의 로컬 포지션 저장

                smallhexa_v2.transform.position = _FixedOrifice_Diaph.transform.position;
                smallhexa_v2.SetActive(true);

                //Next Tools
                txtToolText.text = "";
                txtToolText.text = "Next tools to use : 육각 렌치(고정형 오리피스 분해점검)";
            }
        }

        else if (stepRel == stateRel.fixedOrif)
        {

            if (Input.GetMouseButtonDown(0))
            {
                if(!bFixedOrifice)
                {
                    Physics.Raycast(ray, out hit);

                    if (hit.collider != null && hit.collider.gameObject.name == "SmallHexa_V2")
                    {
                        anim = smallhexa_v2.GetComponent<Animation>();
                        anim.Play("HexaWrenchAni_V");

                        bFixedOrifice = true;
                    }

                }
                
            }
            if (bFixedOrifice)
            {
                // The orifice moves at 0.025 per second along dir_fixorif, so the 0.05 threshold
                // takes about two seconds. The wrench is snapped onto it each frame rather than
                // moved on its own.
                _FixedOrifice_Diaph.transform.position += dir_fixorif * mSpeed * Time.deltaTime * 0.5f;

                smallhexa_v2.transform.position = _FixedOrifice_Diaph.transform.position;

                if (Vector3.Distance(_FixedOrifice_Diaph.transform.position, localPos["FixedOrifice_Diaph"]) >= distance)
                {
                    //제거 완료
                    smallhexa_v2.SetActive(false);
                    // Returning to End stops all motion in Update and ends the run.
                    stepRel = stateRel.End;

                    //Next Tools
                    txtToolText.text = "";
                    txtToolText.text = "분해점검 완료";
                }

            }


        }

    }




    /// <summary>
    /// Begins a run from mountBolt. It does not reset latches or positions; only
    /// ReStartButton_Click does that.
    /// </summary>
    public void StartButton_Click()
    {
        stepRel = stateRel.mountBolt;
        // The wrench goes to the mount bolt's loaded position, where the first click is expected.
        combiwrench_h1.transform.position = originPos["MountBolt"];
        combiwrench_h1.SetActive(true);


        //Next Tools
        txtToolText.text = "";
        txtToolText.text = "Next tools to use : 콤비 렌치(배관 본체에서 메인 밸브 본체 분리)";


        // The blink runs alongside the Update steps; ReStartButton_Click stops it with
        // StopAllCoroutines.
        StartCoroutine(ReadytoStart());

    }

    /// <summary>
    /// Puts the scene back to its loaded state: all tools hidden, latches cleared, every part moved
    /// to originPos, and no step running until StartButton_Click.
    /// </summary>
    public void ReStartButton_Click()
    {
        stepRel = stateRel.End;
        smallhexa_v.SetActive(false);
        smallhexa_v2.SetActive(false);
        largehexa_h1.SetActive(false);
        largehexa_h2.SetActive(false);
        largehexa_v1.SetActive(false);
        largehexa_v2.SetActive(false);
        combiwrench_h1.SetActive(false);
        combiwrench_h2.SetActive(false);
        pipewrench_h.SetActive(false);
        pipewrench0.SetActive(false);


        // The mainVv step deactivates Pipe, so it has to be switched back on; it is the only part
        // this class deactivates.
        _Pipe.SetActive(true);

        bMountBolt = false;
        bHousingNut = false;
        bIndicatorBolt = false;
        bFixScrew = false;
        bFairingNut_Diaph = false;
        bFixedOrifice = false;


        // Every part goes back to its originPos entry. localPos is not cleared, so the guarded
        // entries from the first run stay in place.
        _Pipe.transform.position = originPos["Pipe"];
        _MainVv.transform.position = originPos["MainVv"];
        _MountBolt.transform.position = originPos["MountBolt"];
        _UpperHousing.transform.position = originPos["UpperHousing"];
        _HousingBolt.transform.position = originPos["HousingBolt"];
        _HousingNut.transform.position = originPos["HousingNut"];
        _IndicatorBolt.transform.position = originPos["IndicatorBolt"];
        _IndicatorHousing.transform.position = originPos["IndicatorHousing"];
        _Indicator.transform.position = originPos["Indicator"];
        _FixScrews.transform.position = originPos["FixScrews"];
        _FixScrew1.transform.position = originPos["FixScrew1"];
        _FixScrew2.transform.position = originPos["FixScrew2"];
        _FixScrew3.transform.position = originPos["FixScrew3"];
        _DiaphAssem.transform.position = originPos["DiaphAssem"];
        _DiskAssem.transform.position = originPos["DiskAssem"];

        _Projector_Diaph.transform.position = originPos["Projector_Diaph"];
        _Limitor_Diaph.transform.position = originPos["Limitor_Diaph"];
        _FixedOrifice_Diaph.transform.position = originPos["FixedOrifice_Diaph"];
        _Guide_Diaph.transform.position = originPos["Guide_Diaph"];
        _FairingNut_Diaph.transform.position = originPos["FairingNut_Diaph"];
        _UprPlate_Diaph.transform.position = originPos["UprPlate_Diaph"];
        _Diaphragm.transform.position = originPos["Diaphragm"];
        _LwrPlate_Diaph.transform.position = originPos["LwrPlate_Diaph"];
        _ThrustSpring.transform.position = originPos["ThrustSpring"];
        _ThrustSpringSeat.transform.position = originPos["ThrustSpringSeat"];

        _DiskBolt.transform.position = originPos["DiskBolt"];
        _Disk.transform.position = originPos["Disk"];
        _ShaftBolt.transform.position = originPos["ShaftBolt"];
        _Shaft.transform.position = originPos["Shaft"];
        _DistributeBlock.transform.position = originPos["DistributeBlock"];
        

        //Next Tools
        txtToolText.text = "";
        // Resets the label to the prefix only, with no tool named.
        txtToolText.text = "Next tools to use : ";

        // Stops a running blink and leaves both objects visible.
        StopAllCoroutines();
        Pilot.SetActive(true);
        Ssv.SetActive(true);

    }


    /// <summary>
    /// Switches Pilot and Ssv off and on once per second: off at 1 s, on at 2 s, off at 3 s, on at
    /// 4 s, and off for good at 5 s.
    /// </summary>
    IEnumerator ReadytoStart()
    {
        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(false);
        Ssv.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(true);
        Ssv.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(false);
        Ssv.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        Pilot.SetActive(true);
        Ssv.SetActive(true);

        yield return new WaitForSeconds(1.0f);


        Pilot.SetActive(false);
        Ssv.SetActive(false);



    }

    /// <summary>
    /// Assigned in the Inspector and read by both the blink and the restart, so both must be set
    /// before either runs.
    /// </summary>
    public GameObject Pilot;        //ForStartSetting
    public GameObject Ssv;          //ForStartSetting
}
