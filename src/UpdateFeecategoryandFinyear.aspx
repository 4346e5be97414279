<%@ Page Language="C#" AutoEventWireup="true" Inherits="UpdateFeecategoryandFinyear" %>
