/*
 * Gates tutorial step component with no start-up or per-frame behavior.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;

namespace Quatabex.Tutorials.Gates
{
public class Gates0Controller : MonoBehaviour
{
    void Start()
    {
    }
    

    void Update()
    {
    }

    
}





}
