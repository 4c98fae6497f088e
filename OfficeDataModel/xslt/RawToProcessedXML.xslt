<?xml version="1.0" encoding="utf-8"?>
<!-- The serialized document model (XmlSerializer) made plainer for the page stylesheets:
     every object serialized with an xsi:type becomes an element named by its type, its
     serialized element name kept in the Role attribute (e.g. <OfficePart xsi:type="Paragraph">
     becomes <Paragraph Role="OfficePart">); the XmlSerializer namespaces are dropped. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
	xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance">
	<xsl:output method="xml" encoding="utf-8" indent="no"/>

	<xsl:template match="*[@xsi:type and not(contains(@xsi:type, ':'))]">
		<xsl:element name="{@xsi:type}">
			<xsl:attribute name="Role"><xsl:value-of select="local-name()"/></xsl:attribute>
			<xsl:apply-templates select="@*|node()"/>
		</xsl:element>
	</xsl:template>

	<xsl:template match="*">
		<xsl:element name="{local-name()}">
			<xsl:apply-templates select="@*|node()"/>
		</xsl:element>
	</xsl:template>

	<xsl:template match="@xsi:*"/>

	<xsl:template match="@*">
		<xsl:attribute name="{local-name()}"><xsl:value-of select="."/></xsl:attribute>
	</xsl:template>

	<xsl:template match="text()">
		<xsl:value-of select="."/>
	</xsl:template>
</xsl:stylesheet>
