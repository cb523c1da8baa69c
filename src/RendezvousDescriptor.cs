[System.Serializable]
public class RendezvousDescriptor : Rendezvous {
//Encapsulate Rendezvous data/code into this type
}
