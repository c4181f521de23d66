/*
 * Stores a location's persons and their mission arrays, and looks persons up by exact name to
 * count missions or return the first match.
 */
using UnityEngine;

public class HolderMissions : MonoBehaviour {
    public string locationName;

    public Person[] persons;

	public Person goalPerson;

    public int GetMissionCount(string _personName=""){
        int total = 0;

        // An empty name sums the missions of every person; otherwise only the first person with
        // that name counts, and no match gives 0.
        if(_personName == string.Empty){
            foreach(Person p in persons){
                total += p.missions.Length;
            }
            return total;
        }

        foreach(Person p in persons){
            if(p.name == _personName){
				total = p.missions.Length;
                break;
            }
        }
        return total;
    }

    public Person GetPerson(string _personName){
        foreach(Person p in persons){
            if(p.name == _personName){
                return p;
            }
        }
        return null;
    }

    [System.Serializable]
    public class Person {
        public string name;
        public AbstractMission[] missions;
    }
}
