// Custom2DField 的一个点；V1 是点的类型（见 ConnectivityFieldScript）
public class FieldValue
{
    public int V1;
}
