// SKELETON: to be replaced
public enum Cloud { Load, Save, Reload }
